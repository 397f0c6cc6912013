/*
 * Writes a color point descriptor into the bytes at its DescriptorAddress in the shared EDID
 * array. It writes five fixed header bytes, then five bytes per color point, then a line feed and
 * two spaces. The low bits of both white-point coordinates are only ORed in, never cleared. The
 * points therefore depend on the earlier zeroing of offset+5 up to offset+17.
 */
using System;
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class ColorPointDescriptorSerializer : IEDIDContentDTOSerializer
  {
    private readonly IColorPointDescriptor _colorPointDescriptor;
    private readonly byte[]                _serializedData;

    public ColorPointDescriptorSerializer(IColorPointDescriptor colorPointDescriptor, byte[] serializedData)
    {
      _colorPointDescriptor = colorPointDescriptor;
      _serializedData = serializedData;
    }

    public void Serialize()
    {
      int offset = (int)_colorPointDescriptor.DescriptorAddress;
      _serializedData[offset] = 0x00;
      _serializedData[offset + 1] = 0x00;
      _serializedData[offset + 2] = 0x00;
      _serializedData[offset + 3] = 0xFB;
      _serializedData[offset + 4] = 0x00;

      // The end offset is exclusive, so offset+5 through offset+17 become zero.
      SerializationHelper.ClearBufferContent(_serializedData, offset + 5, offset + 18);
      int descriptorLengthOffset = 0;
      foreach (var colorPoint in _colorPointDescriptor.ColorPoints)
      {
        // Each point takes five bytes: the index, the shared low bits, the X high byte, the Y high
        // byte, and one byte left at zero. The first point starts at offset+5 and the second at
        // offset+10.
        int colorPointBeginOffset = offset + 5 + descriptorLengthOffset * 5;
        SerializeColorPoint(colorPoint, colorPointBeginOffset);
        descriptorLengthOffset++;
      }

      // Bytes offset+15 to offset+17 are written after the loop regardless of how many points
      // there are.
      _serializedData[offset + 15] = EDIDConverter.LineFeedChar;
      _serializedData[offset + 16] = (byte)' ';
      _serializedData[offset + 17] = (byte)' ';
    }

    private void SerializeColorPoint(IColorPoint colorPoint, int beginOffset)
    {
      // Convert.ToByte throws if the index cannot be converted to a byte.
      _serializedData[beginOffset] = Convert.ToByte(colorPoint.WhitePointIndex);
      SerializeWhiteX(colorPoint, beginOffset);
      SerializeWhiteY(colorPoint, beginOffset);
    }

    private void SerializeWhiteX(IColorPoint colorPoint, int beginOffset)
    {
      byte highbits;
      int x1;
      int x0;
      EDIDEncoder.EncodeColor(colorPoint.WhiteChromaticity[ChromaAxis.X], out highbits, out x1, out x0);
      // X uses bits 3 and 2 of this byte and Y uses bits 1 and 0, so the two methods share it
      // without overlapping.
      var lowbits = _serializedData[beginOffset + 1];
      if (x1 > 0)
      {
        lowbits = (byte)(lowbits | (int)Math.Pow(2, 3));
      }

      if (x0 > 0)
      {
        lowbits = (byte)(lowbits | (int)Math.Pow(2, 2));
      }
      _serializedData[beginOffset + 1] = lowbits;
      _serializedData[beginOffset + 2] = highbits;
    }

    private void SerializeWhiteY(IColorPoint colorPoint, int beginOffset)
    {
      byte highbits;
      int x1;
      int x0;
      EDIDEncoder.EncodeColor(colorPoint.WhiteChromaticity[ChromaAxis.Y], out highbits, out x1, out x0);
      var lowbits = _serializedData[beginOffset + 1];
      if (x1 > 0)
      {
        lowbits = (byte)(lowbits | (int)Math.Pow(2, 1));
      }

      if (x0 > 0)
      {
        lowbits = (byte)(lowbits | (int)Math.Pow(2, 0));
      }
      _serializedData[beginOffset + 1] = lowbits;
      _serializedData[beginOffset + 3] = highbits;
    }

  }
}
