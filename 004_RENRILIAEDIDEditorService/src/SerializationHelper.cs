/*
 * Static helpers the serializers use to write ASCII strings, zero or fill byte ranges, and set
 * single bits inside an EDID byte array. The range methods take a start offset and an exclusive
 * end offset.
 */
using System;
using Lanterex.EDIDLib;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  /// <summary>
  /// Common methods for serializer
  /// </summary>
  public static class SerializationHelper
  {
    public static void SerializeASCIIString(byte[] serializedData, int beginOffset, string dataToSerialize, int lengthLimit)
    {
      // Checks that beginOffset + lengthLimit fits in the array, so the copy and padding loops
      // below stay within its length.
      if (serializedData == null || serializedData.Length < beginOffset + lengthLimit)
      {
        throw new EDIDReadWriteException("Serialized Data is corrupted.");
      }

      var monitorDescription = EDIDConverter.ASCIIStringToBytes(dataToSerialize);
      for (int i = 0; i < Math.Min(monitorDescription.Length, lengthLimit); i++)
      {
        serializedData[beginOffset + i] = monitorDescription[i];
      }

      // A string of exactly lengthLimit bytes gets no line feed. A longer string is cut to
      // lengthLimit bytes.
      if (monitorDescription.Length < lengthLimit)
      {
        serializedData[beginOffset + monitorDescription.Length] = EDIDConverter.LineFeedChar;
      }

      // Padding starts just past the line feed. When the string fills or exceeds the limit, the
      // start is already at or past the end, so nothing is padded.
      for (int i = beginOffset + monitorDescription.Length + 1; i < lengthLimit + beginOffset; i++)
      {
        serializedData[i] = (byte)' ';
      }
    }

    public static void ClearBufferContent(byte[] buffer, int beginOffset, int endOffset)
    {
      // Only the end is checked. Because endOffset is exclusive, an endOffset equal to
      // buffer.Length is accepted.
      if (buffer == null || buffer.Length < endOffset)
      {
        throw new EDIDReadWriteException("Serialized Data is corrupted.");
      }
      for (int i = beginOffset; i < endOffset; i++)
      {
        buffer[i] = 0x0;
      }
    }

    public static void ClearBufferContent(byte[] buffer)
    {
      if (buffer == null || buffer.Length == 0)
      {
        throw new EDIDReadWriteException("Serialized Data is corrupted.");
      }

      for (int i = 0; i < buffer.Length; i++)
      {
        buffer[i] = 0x0;
      }
    }

    /// <summary>
    /// Only emptiness is checked here. An endOffset beyond the array stops the fill partway with
    /// the runtime's IndexOutOfRangeException.
    /// </summary>
    public static void SetBuffer(byte[] buffer, byte valueToSet, int beginOffset, int endOffset)
    {
      if (buffer == null || buffer.Length == 0)
      {
        throw new EDIDReadWriteException("Serialized Data is corrupted.");
      }

      for (int i = beginOffset; i < endOffset; i++)
      {
        buffer[i] = valueToSet;
      }
    }

    public static void SetBit(byte[] data, int offset, byte bitIndex)
    {
      if (data == null)
      {
        throw new EDIDReadWriteException("Wrong usage of Set Bit operation.");
      }

      byte dataToSet = data[offset];
      // A bitIndex of 3 ORs in 8 and leaves the other bits of the byte as they were.
      dataToSet = (byte)(dataToSet | (byte)Math.Pow(2, bitIndex));
      data[offset] = dataToSet;
    }
  }
}
