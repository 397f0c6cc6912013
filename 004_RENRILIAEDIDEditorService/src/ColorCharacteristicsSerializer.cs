/*
 * Writes a display's color characteristics into fixed positions of a shared EDID byte array.
 * Serialize sets the default color space flag, then the gamma byte, then the chromaticity
 * coordinates, all in the buffer passed to the constructor. EDIDEncoder.EncodeColor splits each
 * chromaticity axis into a full high byte and two low bits. The low bits of several colors share
 * bytes 25 and 26, so every write clears and sets only its own two bits.
 */
using System;
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Service
{
  public class ColorCharacteristicsSerializer : IEDIDContentDTOSerializer
  {
    private readonly IColorCharacteristics _colorCharacteristics;
    /// <summary>
    /// Only the array reference is stored, so every write lands in the caller's buffer.
    /// </summary>
    private readonly byte[]                _serializedData;

    public ColorCharacteristicsSerializer(IColorCharacteristics colorCharacteristics, byte[] serializedData)
    {
      _colorCharacteristics = colorCharacteristics;
      _serializedData = serializedData;
    }

    public void Serialize()
    {
      SerializeDefaultColorspace();
      SerializeGamma();
      SerializeChromaticity();
    }

    private void SerializeDefaultColorspace()
    {
      // Any color space other than the library's default maps to Undefined.
      var defaultColorSpace = _colorCharacteristics.DefaultColorSpace.Equals(ColorChar.DefaultColorSpace) ? StandardDefaultColorSpace.sRGB : StandardDefaultColorSpace.Undefined;
      // Masking with 0xFB clears only bit 2 of byte 24 before the enum value is ORed in, so the
      // other seven bits of that byte survive.
      var encodedColorSpace = (byte)((_serializedData[24] & 0xFB)|(byte)defaultColorSpace);
      _serializedData[24] = encodedColorSpace;
    }

    private void SerializeGamma()
    {
      _serializedData[23] = EDIDEncoder.EncodeGamma(_colorCharacteristics.Gamma);
    }

    private void SerializeChromaticity()
    {
      // Keys other than the four handled below are ignored. A color absent from the dictionary
      // leaves its bytes as they were.
      foreach (var chroma in _colorCharacteristics.Chroma)
      {
        switch (chroma.Key)
        {
          case ChromaColor.Red:
            SerializeRedChroma(chroma);
            break;

          case ChromaColor.Green:
            SerializeGreenChroma(chroma);
            break;

          case ChromaColor.Blue:
            SerializeBlueChroma(chroma);
            break;

          case ChromaColor.White:
            SerializeWhiteChroma(chroma);
            break;
        }
      }
    }

    /// <summary>
    /// Red X uses bits 7 and 6 of byte 25 plus byte 27. Red Y uses bits 5 and 4 of the same byte
    /// plus byte 28.
    /// </summary>
    private void SerializeRedChroma(KeyValuePair<ChromaColor, ChromaData> chroma)
    {
      SerializeChroma(chroma.Value.X, 25, 7, 6, 27);
      SerializeChroma(chroma.Value.Y, 25, 5, 4, 28);
    }

    private void SerializeGreenChroma(KeyValuePair<ChromaColor, ChromaData> chroma)
    {
      SerializeChroma(chroma.Value.X, 25, 3, 2, 29);
      SerializeChroma(chroma.Value.Y, 25, 1, 0, 30);
    }

    private void SerializeBlueChroma(KeyValuePair<ChromaColor, ChromaData> chroma)
    {
      SerializeChroma(chroma.Value.X, 26, 7, 6, 31);
      SerializeChroma(chroma.Value.Y, 26, 5, 4, 32);
    }

    private void SerializeWhiteChroma(KeyValuePair<ChromaColor, ChromaData> chroma)
    {
      SerializeChroma(chroma.Value.X, 26, 3, 2, 33);
      SerializeChroma(chroma.Value.Y, 26, 1, 0, 34);
    }

    private void SerializeChroma(double chromaValue, int lowBitsIndex, int x1Offset, int x0Offset, int valueToSetOffset)
    {
      byte hightBits = 0;
      int x1        = 0;
      int x0        = 0;
      EDIDEncoder.EncodeColor(chromaValue, out hightBits, out x1, out x0);
      // Both target bits are cleared first so an earlier value cannot leave a stale 1. For
      // example, offsets 7 and 6 give the mask ~0xC0, which keeps bits 5 to 0.
      var lowBits = (byte)(_serializedData[lowBitsIndex] & ~((1 << x1Offset) | (1 << x0Offset)));
      if (x1 > 0)
      {
        // Math.Pow(2, 7) is 128, so a nonzero x1 for red X sets 0x80.
        lowBits = (byte)(lowBits | (int)Math.Pow(2, x1Offset));
      }

      if (x0 > 0)
      {
        lowBits = (byte)(lowBits | (int)Math.Pow(2, x0Offset));
      }
      _serializedData[valueToSetOffset] = hightBits;
      _serializedData[lowBitsIndex] = lowBits;
    }
  }
}
