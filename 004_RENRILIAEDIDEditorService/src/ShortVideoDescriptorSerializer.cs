/*
 * Writes one short video descriptor byte at the offset helper's current position, then advances
 * the helper by one. A VIC in 1–64 or 129–192 is written as a native flag in bit 7 plus the code
 * in the low seven bits. Any other VIC takes the whole byte with no native flag.
 */
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class ShortVideoDescriptorSerializer : IEDIDContentDTOSerializer
  {
    private readonly IShortVideoDescriptor _videoDescriptor;
    private readonly byte[] _serializedData;
    private readonly IOffsetHelper _offsetHelper;
    private const int MaxNativeValue = 1;
    private const int Max7BitVICValue = 127;
    private const int Max8BitVICValue = 255;
    /// <summary>
    /// 127 keeps bits 0 to 6, clearing the native bit before the new flag is ORed in.
    /// </summary>
    private const int NativeMask = 127;
    /// <summary>
    /// 128 keeps only bit 7, so writing the VIC after the native flag preserves that flag.
    /// </summary>
    private const int VIC7BitMask = 128;
    /// <summary>
    /// Zero discards the old byte entirely.
    /// </summary>
    private const int VIC8BitMask = 0;

    public ShortVideoDescriptorSerializer(IShortVideoDescriptor videoDescriptor, byte[] serializedData, IOffsetHelper offsetHelper)
    {
      _videoDescriptor = videoDescriptor;
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
    }

    public void Serialize()
    {
      if (Is7BitVIC(_videoDescriptor.VideoIdentificationCode))
      {
        // The native flag must be written first because SerializeVIC keeps bit 7. For example,
        // native 1 gives 0x80, and VIC 16 then gives (0x80 & 128) | 16 = 0x90.
        SerializeNative(_videoDescriptor.Native);
        SerializeVIC(_videoDescriptor.VideoIdentificationCode, Max7BitVICValue, VIC7BitMask);
      }
      else
      {
        // For VIC 200 the mask is 0, so the byte becomes 200 whatever it held before.
        SerializeVIC(_videoDescriptor.VideoIdentificationCode, Max8BitVICValue, VIC8BitMask);
      }

      _offsetHelper.MoveNext();
    }

    private static bool Is7BitVIC(int vic)
    {
      return (vic >= 1 && vic <= 64) || (vic >= 129 && vic <= 192);
    }

    private void SerializeNative(int isNative)
    {
      // Only the upper bound is tested: 1 sets bit 7 and 0 clears it.
      if (isNative > MaxNativeValue)
      {
        throw new EDIDReadWriteException(string.Format("Invalid Native Value. Up to {0} is allowed but {1} is supplied.", MaxNativeValue, isNative));
      }

      var currentValue = _serializedData[_offsetHelper.CurrentOffset];
      _serializedData[_offsetHelper.CurrentOffset] = (byte)((currentValue & NativeMask) | (isNative << 7));
    }

    private void SerializeVIC(int videoIdentificationCode, int vicMaxValue, int mask)
    {
      if (videoIdentificationCode > vicMaxValue)
      {
        throw new EDIDReadWriteException(string.Format("Invalid VIC. Up to {0} is allowed but {1} is supplied.", vicMaxValue, videoIdentificationCode));
      }

      var currentValue = _serializedData[_offsetHelper.CurrentOffset];
      _serializedData[_offsetHelper.CurrentOffset] = (byte)((currentValue & mask) | videoIdentificationCode);
    }
  }
}
