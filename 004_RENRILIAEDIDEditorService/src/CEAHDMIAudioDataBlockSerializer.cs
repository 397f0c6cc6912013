/*
 * Writes an HDMI audio data block into a shared byte buffer, one field after another at the cursor
 * of an offset helper. Serialize fixes the byte order: the header and extended tag from the base
 * class, a byte for stream count and non-mixed flag, a byte for the descriptor count, then four
 * bytes per short audio descriptor of the expected type. An optional four-byte speaker allocation
 * descriptor follows, written by a nested serializer that shares the same buffer and cursor.
 * Limits on stream count, descriptor count and audio format raise EDIDReadWriteException, possibly
 * after earlier bytes are already written.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  internal class CEAHDMIAudioDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
  {
    readonly ICEAHDMIAudioDataBlock _hdmiAudioDataBlock;
    readonly byte[] _serializedData;
    readonly IOffsetHelper _offsetHelper;

    private const int MaxStreamCountLimit = 3;
    private const int MaxStreamCountMask = 0xFC;
    private const int Max3DAudioDescriptorCount = 6;
    private const int Hdmi3DAudioDescriptorCountMask = 0xF8;
    private const int AudioFormatCodeMask = 0xF0;
    private const int MaxNumberOfChannelsMask = 0xE0;

    public CEAHDMIAudioDataBlockSerializer(ICEAHDMIAudioDataBlock hdmiAudioDataBlock, byte[] serializedData, IOffsetHelper offsetHelper) : base(serializedData, offsetHelper)
    {
      _hdmiAudioDataBlock = hdmiAudioDataBlock;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    public void Serialize()
    {
      SerializeDataBlockHeader(_hdmiAudioDataBlock);
      SerializeExtendedTagCode(_hdmiAudioDataBlock);
      SerializeMultiStreamData();
      Serialize3DAudioDescriptorLength();
      Serialize3DAudioDescriptors();
      Serialize3DSpeakerAllocationDescriptor();
    }

    /// <summary>
    /// The low two bits hold the stream count, and the mask keeps bits 2 to 7. For example, buffer
    /// byte 0x00 with count 2 gives 0x02, and non-mixed Yes then sets bit 2 to make 0x06. A count
    /// above 3 would not fit in two bits, hence the check.
    /// </summary>
    private void SerializeMultiStreamData()
    {
      if (_hdmiAudioDataBlock.MaxStreamCount > MaxStreamCountLimit)
      {
        throw new EDIDReadWriteException("Invalid Max Stream Count.");
      }

      var clearedByte = _serializedData[_offsetHelper.CurrentOffset];
      _serializedData[_offsetHelper.CurrentOffset] = (byte)((clearedByte & MaxStreamCountMask) | _hdmiAudioDataBlock.MaxStreamCount);

      if (_hdmiAudioDataBlock.NonMixed.Equals(Supported.Yes))
      {
        SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
      }
      _offsetHelper.MoveNext();
    }

    /// <summary>
    /// The descriptor count goes into the low three bits, with bits 3 to 7 kept, so 2 descriptors
    /// make the low bits 010. More than 6 descriptors are rejected before anything is written.
    /// </summary>
    private void Serialize3DAudioDescriptorLength()
    {
      if (_hdmiAudioDataBlock.ShortAudioDescriptors.Count > Max3DAudioDescriptorCount)
      {
        throw new EDIDReadWriteException("Invalid number of HDMI 3D Audio Descriptors.");
      }

      var clearedByte = _serializedData[_offsetHelper.CurrentOffset];
      _serializedData[_offsetHelper.CurrentOffset] = (byte)((clearedByte & Hdmi3DAudioDescriptorCountMask) | _hdmiAudioDataBlock.ShortAudioDescriptors.Count);

      _offsetHelper.MoveNext();
    }

    /// <summary>
    /// Only LPCM and one-bit audio are accepted. Any other format throws after the preceding
    /// descriptors have already been written to the buffer.
    /// </summary>
    private void Serialize3DAudioDescriptors()
    {
      foreach (var sad in _hdmiAudioDataBlock.ShortAudioDescriptors.Values)
      {
        switch (sad.AudioFormat)
        {
          case AudioCompressionType.LPCM:
            SerializeLPCM(sad);
            break;
          case AudioCompressionType.OneBitAudio:
            SerializeOneBitAudio(sad);
            break;
          default:
            throw new EDIDReadWriteException("Audio Format is not supported by HDMI 3D Audio Data Block");
        }
      }
    }

    /// <summary>
    /// Writes the format code and channel count, then a byte of sample-rate flags (bit 0 for 32 up
    /// to bit 6 for 192) and a byte of bit-depth flags (bits 0 to 2 for 16, 20 and 24 bits). If the
    /// descriptor is not an ICEAShortAudioDescriptorLPCM, only the first two bytes are written and
    /// the cursor moves just two.
    /// </summary>
    private void SerializeLPCM(ICEAShortAudioDescriptor sad)
    {
      SerializeAudioFormatCode(sad);
      SerializeMaxNumberOfChannels(sad);

      if (sad is ICEAShortAudioDescriptorLPCM descriptorLPCM)
      {
        if (descriptorLPCM.IsFrequencySupported(32))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
        }

        if (descriptorLPCM.IsFrequencySupported(44.1))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
        }

        if (descriptorLPCM.IsFrequencySupported(48))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
        }

        if (descriptorLPCM.IsFrequencySupported(88.2))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
        }

        if (descriptorLPCM.IsFrequencySupported(96))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
        }

        if (descriptorLPCM.IsFrequencySupported(176.4))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
        }

        if (descriptorLPCM.IsFrequencySupported(192))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
        }
        // The rate flags are complete, and the next byte carries bit-depth support.
        _offsetHelper.MoveNext();

        if (descriptorLPCM.Is16BitSupported)
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
        }

        if (descriptorLPCM.Is20BitSupported)
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
        }

        if (descriptorLPCM.Is24BitSupported)
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
        }
        _offsetHelper.MoveNext();
      }
    }

    /// <summary>
    /// The first three bytes use the same layout as LPCM. The fourth byte is overwritten whole with
    /// the format-dependent value instead of bit flags. A descriptor not of type
    /// ICEAShortAudioDescriptor9To13 gets only the first two bytes.
    /// </summary>
    private void SerializeOneBitAudio(ICEAShortAudioDescriptor sad)
    {
      SerializeAudioFormatCode(sad);
      SerializeMaxNumberOfChannels(sad);

      if (sad is ICEAShortAudioDescriptor9To13 descriptor9To13)
      {
        if (descriptor9To13.IsFrequencySupported(32))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 0);
        }

        if (descriptor9To13.IsFrequencySupported(44.1))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 1);
        }

        if (descriptor9To13.IsFrequencySupported(48))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 2);
        }

        if (descriptor9To13.IsFrequencySupported(88.2))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 3);
        }

        if (descriptor9To13.IsFrequencySupported(96))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 4);
        }

        if (descriptor9To13.IsFrequencySupported(176.4))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 5);
        }

        if (descriptor9To13.IsFrequencySupported(192))
        {
          SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, 6);
        }
        _offsetHelper.MoveNext();

        _serializedData[_offsetHelper.CurrentOffset] = (byte)descriptor9To13.AudioFormatCodeDependentValue;
        _offsetHelper.MoveNext();
      }
    }

    /// <summary>
    /// The upper four bits of the byte are kept, and the format enum's value is ORed into the low
    /// bits.
    /// </summary>
    private void SerializeAudioFormatCode(ICEAShortAudioDescriptor sad)
    {
      _serializedData[_offsetHelper.CurrentOffset] = (byte)(_serializedData[_offsetHelper.CurrentOffset] & AudioFormatCodeMask |
                               (byte)sad.AudioFormat);
      _offsetHelper.MoveNext();
    }

    /// <summary>
    /// The channel count is stored minus one in the low bits, with bits 5 to 7 kept: 8 channels
    /// become 7, and 2 become 1.
    /// </summary>
    private void SerializeMaxNumberOfChannels(ICEAShortAudioDescriptor sad)
    {
      _serializedData[_offsetHelper.CurrentOffset] = (byte)(_serializedData[_offsetHelper.CurrentOffset] & MaxNumberOfChannelsMask |
                                                                          sad.MaxChannels - 1);
      _offsetHelper.MoveNext();
    }

    /// <summary>
    /// No speaker allocation bytes are written when there are no audio descriptors or no descriptor
    /// object. Otherwise the nested serializer continues at the current cursor and advances it by
    /// four bytes.
    /// </summary>
    private void Serialize3DSpeakerAllocationDescriptor()
    {
      if (_hdmiAudioDataBlock.ShortAudioDescriptors.Count == 0 ||
          _hdmiAudioDataBlock.HDMI3DSpeakerAllocationDescriptor == null)
      {
        return;
      }

      var speakerAllocationDescriptorSerializer = new
        CEAHDMI3DSpeakerAllocationDescriptorSerializer(_hdmiAudioDataBlock.HDMI3DSpeakerAllocationDescriptor,
          _serializedData, _offsetHelper);

      speakerAllocationDescriptorSerializer.Serialize();
    }
  }
}
