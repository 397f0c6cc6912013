/*
 * Writes an audio data block from one of six fixed byte sequences into the shared buffer at the
 * offset helper's position. The sequence is chosen by a negative key given at construction. Each
 * sequence is copied one byte at a time with the offset advanced after every byte, so the helper
 * ends just past the block.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	public class CEAAudioDataBlockSerializerVersion2 : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		#region Private members
		private readonly ICEAAudioDataBlock _audioDataBlock;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		/// <summary>
		/// Expected to be -1 through -6; the value is only checked when Serialize runs.
		/// </summary>
		private readonly int _flagAudioKey;
		#endregion

		public CEAAudioDataBlockSerializerVersion2(ICEAAudioDataBlock audioDataBlock, byte[] serializedData, IOffsetHelper offsetHelper, int flagAudioKey)
			: base(serializedData, offsetHelper)
		{
			_audioDataBlock = audioDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
			_flagAudioKey = flagAudioKey;
		}

		public void Serialize()
		{
			// Any other key throws before a single byte is written.
			switch (_flagAudioKey)
			{
				case (-1):
					Serialize2ChLPCMAudio();
					break;
				case (-2):
					Serialize2ChLPCMAudio48kHz();
					break;
				case (-3):
					Serialize8ChLPCMAudioo();
					break;
				case (-4):
					SerializeSPDIFAudio();
					break;
                case (-5):
                    SerializeMultiChannelAudio();
                    break;
				case (-6):
					SerializeMultiChannelAudio3D();
					break;
				default:
					throw new EDIDReadWriteException("The Audio key is not recognized");
			}
        }
        
		private void Serialize2ChLPCMAudio()
		{
			var lpcm2chMaudio = new byte[] { 0x23, 0x09, 0x07, 0x07 };
			WriteBlockData(lpcm2chMaudio);
		}

		private void Serialize2ChLPCMAudio48kHz()
		{
			var lpcm2chMaudio = new byte[] { 0x23, 0x09, 0x04, 0x07 };
			WriteBlockData(lpcm2chMaudio);
		}

		private void Serialize8ChLPCMAudioo()
		{
			var lpcm8chMaudio = new byte[] { 0x23, 0x0f, 0x7f, 0x07 };
			WriteBlockData(lpcm8chMaudio);
		}

		private void SerializeSPDIFAudio()
		{
			var spdifAudio = new byte[] { 0x29, 0x09, 0x07, 0x07, 0x15, 0x07, 0x50, 0x3E, 0x1E, 0xC0 };
			WriteBlockData(spdifAudio);
		}

		private void SerializeMultiChannelAudio()
		{
			// At 22 bytes, this is the second-longest sequence after the 25-byte 3D one; the
			// buffer needs that much room from the current offset.
			var multichannelAudio = new byte[]
			{
				0x35, 0x09, 0x7F, 0x07,0x0F, 0x7F, 0x07, 0x15, 0x07, 0x50, 0x3E, 0x1E, 0xC0, 0x57, 0x06,
				0x00, 0x67, 0x7E, 0x00, 0x5F, 0x7E, 0x01
			};
			WriteBlockData(multichannelAudio);
		}

		private void SerializeMultiChannelAudio3D()
		{
			var multichannelAudio = new byte[]
			{
				0x38, 0x09, 0x7F, 0x07,0x0F, 0x7F, 0x07, 0x15, 0x07, 0x50, 0x3E, 0x1E, 0xC0, 0x57, 0x06,
				0x03, 0x67, 0x7E, 0x03, 0x5F, 0x7E, 0x03, 0x5F, 0x7E, 0x01
			};
			WriteBlockData(multichannelAudio);
		}

		/// <summary>
		/// There is no bounds check here: the array indexer throws IndexOutOfRangeException if the
		/// sequence runs past the buffer end, after the earlier bytes are already written and the
		/// offset has moved.
		/// </summary>
		private void WriteBlockData(byte[] data)
		{
			foreach (var b in data)
			{
                _serializedData[_offsetHelper.CurrentOffset] = b;
                _offsetHelper.MoveNext();
            }
        }
    }
}
