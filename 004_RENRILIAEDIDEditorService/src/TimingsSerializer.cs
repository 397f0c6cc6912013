/*
 * Writes the established and standard timings into a shared EDID byte buffer. Each established
 * timing string becomes one bit in byte 35, 36 or 37, and the bits are OR-ed together. The
 * standard timings are then handed to StandardTimingSerializer starting at offset 38. The buffer
 * is the caller's array, so all writes land in place.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class TimingsSerializer: IEDIDContentDTOSerializer
    {
        private readonly IList<string> _establishedTimings;
        private readonly IList<IStandardTiming> _standardTimings;
        private readonly byte[] _serializedData;

        private IDictionary<string, int> TimingsStringToBitValueMap = new Dictionary<string, int> {
            {"720 x 400 @70 Hz", 0x80}, {"800 x 600 @72 Hz", 0x80}, {"1152 x 870 @75 Hz", 0x80},
            {"720 x 400 @88 Hz", 0x40}, {"800 x 600 @75 Hz", 0x40},
            {"640 x 480 @60 Hz", 0x20}, {"832 x 624 @75 Hz", 0x20},
            {"640 x 480 @67 Hz", 0x10}, {"1024 x 768 @87 Hz", 0x10},
            {"640 x 480 @72 Hz", 0x08}, {"1024 x 768 @60 Hz", 0x08},
            {"640 x 480 @75 Hz", 0x04}, {"1024 x 768 @70 Hz", 0x04},
            {"800 x 600 @56 Hz", 0x02}, {"1024 x 768 @75 Hz", 0x02},
            {"800 x 600 @60 Hz", 0x01}, {"1280 x 1024 @75 Hz", 0x01},
        };

        public TimingsSerializer(IList<string> establishedTimings, IList<IStandardTiming> standardTimings, byte[] serializedData)
        {
            _establishedTimings = establishedTimings;
            _standardTimings = standardTimings;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            SerializeEstablishedTimings();
            SerializeStandardTimings();
        }

        private void SerializeEstablishedTimings()
        {
            // Bits are only ever OR-ed in, so this range must be reset first or bits from earlier
            // content would survive.
            SerializationHelper.ClearBufferContent(_serializedData, 35, 38);
            foreach (string establishedTiming in _establishedTimings)
            {
                // An unrecognised string maps to 0, so the OR below leaves the buffer unchanged;
                // duplicates simply set the same bit again.
                int binaryValue = GetBinaryValue(establishedTiming);
                int timingOffset = GetTimingOffset(establishedTiming);
                _serializedData[timingOffset] = Convert.ToByte(_serializedData[timingOffset] | binaryValue);
            }
        }

        private void SerializeStandardTimings()
        {
            SerializationHelper.SetBuffer(_serializedData, 1, 38, 54);
            // The standard-timing serializer writes into the same array, starting at byte 38.
            var standardTimingSerializer = new StandardTimingSerializer(_standardTimings, 38,
                _serializedData);
            standardTimingSerializer.Serialize();
        }

        private int GetBinaryValue(string establishedTiming)
        {
            int value = 0;
            if (TimingsStringToBitValueMap.ContainsKey(establishedTiming))
            {
                value = TimingsStringToBitValueMap[establishedTiming];
            }
            return value;
        }

        private static int GetTimingOffset(string establishedTiming)
        {
            // Byte 35 is the default, covering the first-byte timings and any unknown string. Only
            // "1152 x 870 @75 Hz" goes to byte 37.
            int offset = 35;
            switch (establishedTiming)
            {
                case "800 x 600 @72 Hz":
                case "800 x 600 @75 Hz":
                case "832 x 624 @75 Hz":
                case "1024 x 768 @87 Hz":
                case "1024 x 768 @60 Hz":
                case "1024 x 768 @70 Hz":
                case "1024 x 768 @75 Hz":
                case "1280 x 1024 @75 Hz":
                    offset = 36;
                    break;
                case "1152 x 870 @75 Hz":
                    offset = 37;
                    break;
            }

            return offset;
        }
    }
}
