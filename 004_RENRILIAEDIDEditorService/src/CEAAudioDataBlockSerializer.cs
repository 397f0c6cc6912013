/*
 * Encodes a CEA audio data block into a shared EDID byte buffer. The base class writes the block
 * header first, then each short audio descriptor is written byte by byte at the position held by
 * the offset helper. The first byte packs the audio format code into bits 3–6 and the channel
 * count minus one into the low bits. The second byte holds one bit per sample rate, and the third
 * is filled according to whichever descriptor interface matches first in a fixed test order.
 * Writes mask the existing byte so bits belonging to other fields survive, and because the helper
 * is advanced between bytes, the order of calls decides where each field lands.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	public class CEAAudioDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
    {
		#region Private members

		private readonly ICEAAudioDataBlock _audioDataBlock;
		/// <summary>
		/// This is the same array handed to the base class; every write here indexes it at
		/// _offsetHelper.CurrentOffset, so the helper must already point at the byte being filled.
		/// </summary>
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;

		/// <summary>
		/// 135 is 0x87: it keeps bits 0–2 and 7 of the byte, so only bits 3–6 are replaced by the
		/// format code.
		/// </summary>
		private const int AudioFormatCodeMask = 135;
		/// <summary>
		/// Format codes fit four bits; after the shift by 3, code 15 becomes 0x78, exactly bits
		/// 3–6.
		/// </summary>
		private const int MaxAudioFormatCodeValue = 15;
		/// <summary>
		/// 248 is 0xF8: it keeps bits 3–7 and clears bits 0–2 for a three-bit field.
		/// </summary>
		private const int MaxChannelsMask = 248;
        /// <summary>
        /// 120 is 0x78: on the first byte of an extension-13 descriptor it keeps only bits 3–6 (the
        /// format code), freeing bits 0–2 and 7 for the channel count.
        /// </summary>
        private const int MaxChannelsMask15cxt13Byte0 = 120;
        /// <summary>
        /// 127 is 0x7F: on the following byte it clears only bit 7, which takes the top
        /// channel-count bit.
        /// </summary>
        private const int MaxChannelsMask15cxt13Byte1 = 127;
        /// <summary>
        /// Eight channels encode as 7, the largest three-bit value.
        /// </summary>
        private const int MaxChannelsLimit = 8;
        /// <summary>
        /// Thirty-two channels encode as 31, the largest five-bit value, split across two bytes.
        /// </summary>
        private const int MaxChannelsLimitsad15cxt13 = 32;

        #endregion
        public CEAAudioDataBlockSerializer(ICEAAudioDataBlock audioDataBlock, byte[] serializedData, IOffsetHelper offsetHelper)
            : base(serializedData, offsetHelper)
		{
			_audioDataBlock = audioDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
        }

		/// <summary>
		/// The header goes first, and the descriptors then start at whatever offset the header step
		/// leaves behind.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_audioDataBlock);
            SerializeAudioDescriptors();
        }

		private void SerializeAudioDescriptors()
		{
			// Enumerates key/value pairs and uses only each value, so descriptors are written in
			// the collection's enumeration order.
			foreach (var descriptor in _audioDataBlock.ShortAudioDescriptors)
			{
				SerializeAudioDescriptor(descriptor.Value);
            }
        }

		/// <summary>
		/// Writes byte 0 from the format code and channel count, byte 1 from the sample rates, and
		/// byte 2 from the first matching interface below. Each branch advances the offset after
		/// its own write and returns, so a descriptor that matches an earlier interface never
		/// reaches a later check.
		/// </summary>
		private void SerializeAudioDescriptor(ICEAShortAudioDescriptor audioDescriptor)
		{
			// The format-code mask and the three-bit channel mask touch disjoint bits of byte 0,
			// so neither write erases the other.
			SerializeAudioFormatCode(audioDescriptor.AudioFormat);
			var sad15 = audioDescriptor as ICEAShortAudioDescriptor15;
            // Extension 13 uses a five-bit channel count that also reaches into byte 1; every
            // other descriptor uses the three-bit form.
            if (sad15 != null && sad15.AudioFormatCodeExtension == 13)
            {
                SerializeMaxNumberOfChannels15cxt13(audioDescriptor.MaxChannels);
            }
            else
            {
                SerializeMaxNumberOfChannels(audioDescriptor.MaxChannels);
            }
			// Byte 0 is complete; the offset now points at the sample-rate byte.
			_offsetHelper.MoveNext();
			SerializeFrequenciesSupported(audioDescriptor);
			// The offset now points at the format-specific third byte that the branches below
			// fill.
			_offsetHelper.MoveNext();

			// LPCM is tested first, so it wins if a descriptor implements several of these
			// interfaces.
			var sadLPCM = audioDescriptor as ICEAShortAudioDescriptorLPCM;
			if (sadLPCM != null)
			{
				SerializeAudioDescriptorLPCM(sadLPCM);
				_offsetHelper.MoveNext();
				return;
            }

			var sad2To8 = audioDescriptor as ICEAShortAudioDescriptor2To8;
			if (sad2To8 != null)
			{
				SerializeAudioDescriptor2To8(sad2To8);
				_offsetHelper.MoveNext();
				return;
            }

			var sad10 = audioDescriptor as ICEAShortAudioDescriptor10;
			if (sad10 != null)
			{
				SerializeAudioDescriptor10(sad10);
				_offsetHelper.MoveNext();
				return;
            }

			var sad11 = audioDescriptor as ICEAShortAudioDescriptor11;
			if (sad11 != null)
			{
				SerializeAudioDescriptor11(sad11);
				_offsetHelper.MoveNext();
				return;
            }

			var sad12 = audioDescriptor as ICEAShortAudioDescriptor12;
			if (sad12 != null)
			{
				SerializeAudioDescriptor12(sad12);
				_offsetHelper.MoveNext();
				return;
            }

			// This is tested after the 10, 11 and 12 interfaces, so the one-byte generic value is
			// written only when none of those match.
			var sad9To13 = audioDescriptor as ICEAShortAudioDescriptor9To13;
			if (sad9To13 != null)
			{
				SerializeAudioDescriptor9To13(sad9To13);
				_offsetHelper.MoveNext();
				return;
            }

			var sad14 = audioDescriptor as ICEAShortAudioDescriptor14;
			if (sad14 != null)
			{
				SerializeAudioDescriptor14(sad14);
				_offsetHelper.MoveNext();
				return;
            }

			// sad15 was cast at the start of the method; its extension value picks how the rest of
			// byte 2 is filled.
			if (sad15 != null)
			{
				// Writes the extension code into byte 2 first; the per-extension helpers then set
				// low bits in the same byte before the offset moves on.
				SerializeAudioDescriptor15(sad15);

                switch (sad15.AudioFormatCodeExtension)
                {
                        case 4:
                            var sad15cxt4 = sad15 as ICEAShortAudioDescriptor15Cxt4;
                            if (sad15cxt4 != null)
                            {
                                SerializeAudioDescriptor15Cxt4(sad15cxt4);
                                _offsetHelper.MoveNext();
                                break;
                            }
                            break;
                        case 5:
                        var sad15cxt5 = sad15 as ICEAShortAudioDescriptor15Cxt5;
                        if (sad15cxt5 != null)
                        {
                            SerializeAudioDescriptor15Cxt5(sad15cxt5);
                            _offsetHelper.MoveNext();
                            break;
                        }
                        break;
                    
                        case 6:
                        var sad15cxt6 = sad15 as ICEAShortAudioDescriptor15Cxt6;
                        if (sad15cxt6 != null)
                        {
                            SerializeAudioDescriptor15Cxt6(sad15cxt6);
                            _offsetHelper.MoveNext();
                            break;
                        }
                        break;
                        
                        case 7:
                        var sad15cxt7 = sad15 as ICEAShortAudioDescriptor15Cxt7;
                        if (sad15cxt7 != null)
                        {
                            _offsetHelper.MoveNext();
                        }
                        break;
                        
                    case 8:
                        var sad15cxt8 = sad15 as ICEAShortAudioDescriptor15Cxt8;
                        if (sad15cxt8 != null)
                        {
                            SerializeAudioDescriptor15Cxt8(sad15cxt8);
                            _offsetHelper.MoveNext();
                            break;
                        }
                        break;

                        // Extension 9, and any value without its own case, only advances past byte
                        // 2, leaving just the extension bits written.
                        case 9:
                        default:
                        _offsetHelper.MoveNext();
                        break;
                        
                        case 10:
                        var sad15cxt10 = sad15 as ICEAShortAudioDescriptor15Cxt10;
                        if (sad15cxt10 != null)
                        {
                            SerializeAudioDescriptor15Cxt10(sad15cxt10);
                            _offsetHelper.MoveNext();
                            break;
                        }
                        break;
                        
                        case 11:
                        var sad15cxt11 = sad15 as ICEAShortAudioDescriptor15Cxt11;
                        if (sad15cxt11 != null)
                        {
                            _offsetHelper.MoveNext();
                        }
                        break;
                        
                        case 12:
                        var sad15cxt12 = sad15 as ICEAShortAudioDescriptor15Cxt12;
                        if (sad15cxt12 != null)
                        {
                            _offsetHelper.MoveNext();
                        }
                        break;
                        
                        case 13:
                        var sad15cxt13 = sad15 as ICEAShortAudioDescriptor15Cxt13;
                        if (sad15cxt13 != null)
                        {
                            SerializeAudioDescriptor15Cxt13(sad15cxt13);
                            _offsetHelper.MoveNext();
                            break;
                        }
                        break;
                }
			}
        }

		/// <summary>
		/// Sample-size flags go to byte 2: 16-bit at bit 0, 20-bit at bit 1, 24-bit at bit 2. A
		/// false flag makes no call, so its bit keeps whatever the buffer already held.
		/// </summary>
		private void SerializeAudioDescriptorLPCM(ICEAShortAudioDescriptorLPCM lpcm)
		{
			if (lpcm.Is16BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (lpcm.Is20BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (lpcm.Is24BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
        }

		/// <summary>
		/// The bitrate is stored in units of 8, e.g. 640 becomes 80; a value not divisible by 8
		/// throws before the buffer is touched.
		/// </summary>
		private void SerializeAudioDescriptor2To8(ICEAShortAudioDescriptor2To8 sad2To8)
		{
			if (sad2To8.MaximumBitrate % 8 != 0)
			{
				throw new EDIDReadWriteException($"Maximum Bit Rate should be in increments of 8 kHz. Supplied value is {sad2To8.MaximumBitrate}");
			}
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
			// ANDing with 0 drops the old contents, so the whole byte is replaced by the quotient.
			_serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & 0) | (sad2To8.MaximumBitrate / 8));
        }

		/// <summary>
		/// Two feature flags map to bits 0 and 1; an unset flag leaves its bit as it was.
		/// </summary>
		private void SerializeAudioDescriptor10(ICEAShortAudioDescriptor10 sad10)
		{
			if (sad10.DolbyAtmos_Supported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad10.ACMOD28_Supported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
		}

		private void SerializeAudioDescriptor11(ICEAShortAudioDescriptor11 sad11)
		{
			if (sad11.DTS_HD_Master_Audio == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad11.DTS_X == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
		}

		private void SerializeAudioDescriptor12(ICEAShortAudioDescriptor12 sad12)
		{
			if (sad12.DolbyAtmos_Supported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad12.EMDFHashCalculation_Optional == Optional.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
		}

		/// <summary>
		/// Values above 0xFF throw; an accepted value replaces the entire byte, since the old
		/// contents are ANDed with 0.
		/// </summary>
		private void SerializeAudioDescriptor9To13(ICEAShortAudioDescriptor9To13 sad9To13)
		{
			if (sad9To13.AudioFormatCodeDependentValue > 0xff)
			{
				throw new EDIDReadWriteException("Invalid Code dependent value.");
			}
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & 0) | sad9To13.AudioFormatCodeDependentValue);
		}

		/// <summary>
		/// The profile must be 7 or less to fit bits 0–2; the mask keeps bits 3–7 of the existing
		/// byte.
		/// </summary>
		private void SerializeAudioDescriptor14(ICEAShortAudioDescriptor14 sad14)
		{
			if (sad14.Profile > 7)
			{
				throw new EDIDReadWriteException("Invalid Profile Value");
			}
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & MaxChannelsMask) | sad14.Profile);
		}

		/// <summary>
		/// ORs the extension code, shifted left by 3, into byte 2 while keeping the bits
		/// MaxChannelsMask preserves; e.g. extension 13 ORs in 0x68.
		/// </summary>
		private void SerializeAudioDescriptor15(ICEAShortAudioDescriptor15 sad15)
		{
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & MaxChannelsMask) | (sad15.AudioFormatCodeExtension << 3));
		}

		/// <summary>
		/// Extensions 4, 5 and 6 share this layout: 1024-sample support at bit 1, 960-sample
		/// support at bit 2, and bit 0 untouched.
		/// </summary>
		private void SerializeAudioDescriptor15Cxt4(ICEAShortAudioDescriptor15Cxt4 sad15cxt4)
		{
			if (sad15cxt4.Is1024SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt4.Is960SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
        }

		private void SerializeAudioDescriptor15Cxt5(ICEAShortAudioDescriptor15Cxt5 sad15cxt5)
		{
			if (sad15cxt5.Is1024SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt5.Is960SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
        }

		private void SerializeAudioDescriptor15Cxt6(ICEAShortAudioDescriptor15Cxt6 sad15cxt6)
		{
			if (sad15cxt6.Is1024SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt6.Is960SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
        }

		/// <summary>
		/// Extensions 8 and 10 add MPS support at bit 0 to the same frame-size bits.
		/// </summary>
		private void SerializeAudioDescriptor15Cxt8(ICEAShortAudioDescriptor15Cxt8 sad15cxt8)
		{
			if (sad15cxt8.IsMPSSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad15cxt8.Is1024SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt8.Is960SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
		}

		private void SerializeAudioDescriptor15Cxt10(ICEAShortAudioDescriptor15Cxt10 sad15cxt10)
		{
			if (sad15cxt10.IsMPSSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad15cxt10.Is1024SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt10.Is960SamplesSupported == Supported.Yes)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
		}

		/// <summary>
		/// The sample-size bits mirror the LPCM layout at bits 0–2.
		/// </summary>
		private void SerializeAudioDescriptor15Cxt13(ICEAShortAudioDescriptor15Cxt13 sad15cxt13)
		{
			if (sad15cxt13.Is16BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (sad15cxt13.Is20BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (sad15cxt13.Is24BitSupported)
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
		}

		/// <summary>
		/// Only an upper bound is checked. The code is shifted into bits 3–6, e.g. format 2 gives
		/// 0x10, while bits 0–2 and 7 of the old byte are kept.
		/// </summary>
		private void SerializeAudioFormatCode(int audioFormat)
		{
			if (audioFormat > MaxAudioFormatCodeValue)
			{
				throw new EDIDReadWriteException($"Invalid Audio Format. Up to {MaxAudioFormatCodeValue} is allowed but {audioFormat} is supplied.");
			}
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & AudioFormatCodeMask) | (audioFormat << 3));
		}

		/// <summary>
		/// Stores channels minus one in bits 0–2, e.g. 2 channels write 1 and 8 write 7; counts
		/// above 8 throw.
		/// </summary>
		private void SerializeMaxNumberOfChannels(int maxChannels)
		{
			if (maxChannels > MaxChannelsLimit)
			{
				throw new EDIDReadWriteException($"Invalid Max Channels. Up to {MaxChannelsLimit} is allowed but {maxChannels} is supplied.");
			}
            var initialdata = _serializedData[_offsetHelper.CurrentOffset];
            _serializedData[_offsetHelper.CurrentOffset] = (byte)((initialdata & MaxChannelsMask) | (maxChannels - 1));
        }

        /// <summary>
        /// Splits channels minus one over two bytes: bits 0–2 go to byte 0 bits 0–2, bit 3 to byte
        /// 0 bit 7, and bit 4 to the next byte's bit 7. For 32 channels, 31 = 0b11111 yields 0x87
        /// in byte 0 and 0x80 in the next byte; for 9 channels, 8 = 0b01000 yields 0x80 and 0x00.
        /// </summary>
        private void SerializeMaxNumberOfChannels15cxt13(int maxChannels)
		{
			if (maxChannels > MaxChannelsLimitsad15cxt13)
			{
				throw new EDIDReadWriteException($"Invalid Max Channels. Up to {MaxChannelsLimitsad15cxt13} is allowed but {maxChannels} is supplied.");
			}
			var initialData = _serializedData[_offsetHelper.CurrentOffset];
			// Reads the sample-rate byte ahead of time because its bit 7 belongs to this count;
			// the offset itself is not moved here.
			var initialDataNext = _serializedData[_offsetHelper.CurrentOffset + 1];
            var firstpart = (byte)(((maxChannels -1) & 0b111));
            var secondpart = (byte)((((maxChannels - 1) & 0b1000)) <<4);
            var finalVal = (byte)(firstpart | secondpart);
            var finalVal1 = (byte)(((maxChannels - 1) & 0b10000) << 3);
            _serializedData[_offsetHelper.CurrentOffset] = (byte) ((initialData & MaxChannelsMask15cxt13Byte0) | finalVal);
            _serializedData[_offsetHelper.CurrentOffset + 1] = (byte)((initialDataNext & MaxChannelsMask15cxt13Byte1) | finalVal1);
        }

		/// <summary>
		/// Seven rates map to bits 0–6 in ascending order, from 32 at bit 0 up to 192 at bit 6;
		/// this method never sets bit 7.
		/// </summary>
		private void SerializeFrequenciesSupported(ICEAShortAudioDescriptor audioDescriptor)
		{
			if (audioDescriptor.IsFrequencySupported(32.0))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
			}
			if (audioDescriptor.IsFrequencySupported(44.1))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
			}
			if (audioDescriptor.IsFrequencySupported(48.0))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
			}
			if (audioDescriptor.IsFrequencySupported(88.2))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
			}
			if (audioDescriptor.IsFrequencySupported(96.0))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
			}
			if (audioDescriptor.IsFrequencySupported(176.4))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
			}
			if (audioDescriptor.IsFrequencySupported(192.0))
			{
				SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
			}
        }
    }
}
