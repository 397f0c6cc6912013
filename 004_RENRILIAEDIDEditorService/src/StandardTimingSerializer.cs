/*
 * Encodes a list of standard timings as consecutive two-byte pairs in the shared buffer, starting
 * at a given offset. The first byte holds the horizontal pixel count and the second packs aspect
 * ratio and refresh rate.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class StandardTimingSerializer : IEDIDContentDTOSerializer
    {
        readonly IList<IStandardTiming> _standardTimings;
        readonly int _startOffset;
        readonly byte[] _serializedData;

        public StandardTimingSerializer(IList<IStandardTiming> standardTimings, int startOffset, byte[] serializedData)
        {
            _standardTimings = standardTimings;
            _startOffset = startOffset;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            int i = 0;

            // Timing i is written at startOffset + 2i; an empty list writes nothing.
            foreach (IStandardTiming standardTiming in _standardTimings)
            {
                int offset = _startOffset + i * 2;
                SerializeStandardTiming(standardTiming, offset);
                i++;
            }
        }

        void SerializeStandardTiming(IStandardTiming standardTiming, Int32 offset)
        {
            SerializeHorizontalActivePixels(standardTiming.ActivePixels[Orientation.Horizontal], offset);
            SerializeAspectRatio(standardTiming.AspectRatio, offset + 1);
            SerializeRefreshRate(standardTiming.RefreshRate, offset + 1);
        }

        void SerializeHorizontalActivePixels(int horizontalActivePixels, int offset)
        {
            // Integer division: 1920 gives 209 (0xD1), and 1366 gives 139, losing the remainder.
            // Widths below 248 or above 2295 leave 0-255, and Convert.ToByte throws.
            byte result = Convert.ToByte((horizontalActivePixels / 8) - 31);
            _serializedData[offset] = result;
        }

        void SerializeAspectRatio(AspectRatioOption aspectRatio, int offset)
        {
            byte result = Convert.ToByte(_serializedData[offset] & 0x3F);
            // The aspect option's numeric value fills bits 7-6; bits 5-0 are kept.
            _serializedData[offset] = Convert.ToByte(((int)aspectRatio << 6) | result);
        }

        void SerializeRefreshRate(int refreshRate, int offset)
        {
            byte result = Convert.ToByte(_serializedData[offset] & 0xC0);
            // Runs after the aspect step and keeps only bits 7-6. Example: 75 Hz stores 15, giving
            // 0x4F with aspect value 1; a rate below 60 goes negative and throws.
            _serializedData[offset] = Convert.ToByte((refreshRate - 60) | result);
        }
    }
}
