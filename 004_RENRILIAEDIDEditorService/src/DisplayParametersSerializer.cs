/*
 * Writes display parameter data into bytes 20 and 24 of a caller-owned buffer, choosing a path by
 * the runtime type of the parameters object. The VGA path zeroes byte 20 and then fills the signal
 * level and sync input bits. The EDIDv14 path sets byte 20 to 0x80, merges in color bit depth and
 * interface type, and sets two color space bits in byte 24; any other non-null object only gets
 * 0x80. Each merge reads the current byte and masks out just the bits it replaces, so the reset
 * must come first.
 */
using RENRILIA.EDIDEditor.Model;
using Lanterex.EDIDLib;
using System;

namespace RENRILIA.EDIDEditor.Service
{
    public class DisplayParametersSerializer : IEDIDContentDTOSerializer
    {
        readonly IDisplayParameters _displayParameters;
        readonly Byte[] _serializedData;

        public DisplayParametersSerializer(IDisplayParameters displayParameters, Byte[] serializedData)
        {
            _displayParameters = displayParameters;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            // Checks run in this order, so an object implementing both interfaces takes the VGA
            // path; a null object writes nothing.
            if (_displayParameters is IVGADisplayParameters vgaDisplayParameters)
            {
                SerializeVGADisplayParameters(vgaDisplayParameters);
            }
            else if (_displayParameters is IEDIDv14DisplayParameters edidv14DisplayParameters)
            {
                SerializeEDIDv14DisplayParameters(edidv14DisplayParameters);
            }
            else if (_displayParameters != null)
            {
                SerializeDigitalDisplayParameters();
            }
        }

        void SerializeVGADisplayParameters(IVGADisplayParameters vgaDisplayParameters)
        {
            // Zeroing clears bit 7 and leaves the sync input bits 3-0 at zero, so the later steps
            // only need to set bits.
            _serializedData[20] = 0;
            SerializeSignalLevelStandard(vgaDisplayParameters.SignalLevelStandard);
            SerializeSyncInputsSupported(vgaDisplayParameters.SyncInputsSupported);
        }

        void SerializeEDIDv14DisplayParameters(IEDIDv14DisplayParameters edidv14DisplayParameters)
        {
            // Must run first: it overwrites all of byte 20 with 0x80, which the next two merges
            // build on.
            SerializeDigitalDisplayParameters();
            SerializeColorBitDepth(edidv14DisplayParameters.ColorBitDepth);
            SerializeDigitalVideoInterfaceSupported(edidv14DisplayParameters.DigitalVideoInterfaceStandard);
            SerializeColorspace(edidv14DisplayParameters.ColorSpace);
        }

        void SerializeColorBitDepth(String colorBitDepth)
        {
            // Text that is not an integer throws EDIDReadWriteException; an integer other than 6,
            // 8, 10, 12, 14 or 16 leaves 0.
            if (!Int32.TryParse(colorBitDepth, out Int32 colorBitDepthValue))
            {
                throw new EDIDReadWriteException("Invalid Color Bit Depth Value");
            }

            Byte colorBitDepthByte = 0;

            switch (colorBitDepthValue)
            {
                case 6:
                    colorBitDepthByte = 1;
                    break;
                case 8:
                    colorBitDepthByte = 2;
                    break;
                case 10:
                    colorBitDepthByte = 3;
                    break;
                case 12:
                    colorBitDepthByte = 4;
                    break;
                case 14:
                    colorBitDepthByte = 5;
                    break;
                case 16:
                    colorBitDepthByte = 6;
                    break;
            }

            Byte existingByteValue = _serializedData[20];
            // 0x8F keeps bit 7 and bits 3-0. Example: "10" maps to 3, giving 0x80 | 0x30 = 0xB0.
            _serializedData[20] = (Byte)((existingByteValue & 0x8F) | (colorBitDepthByte << 4));
        }

        void SerializeDigitalVideoInterfaceSupported(DigitalVideoInterfaceStandard digitalVideoInterfaceStandard)
        {
            Byte digitalVideoInterfaceStandardByte = 0;

            switch (digitalVideoInterfaceStandard)
            {
                case DigitalVideoInterfaceStandard.DVI:
                    digitalVideoInterfaceStandardByte = 1;
                    break;
                case DigitalVideoInterfaceStandard.HDMIa:
                    digitalVideoInterfaceStandardByte = 2;
                    break;
                case DigitalVideoInterfaceStandard.HDMIb:
                    digitalVideoInterfaceStandardByte = 3;
                    break;
                case DigitalVideoInterfaceStandard.MDDI:
                    digitalVideoInterfaceStandardByte = 4;
                    break;
                case DigitalVideoInterfaceStandard.DisplayPort:
                    digitalVideoInterfaceStandardByte = 5;
                    break;
            }

            Byte existingByteValue = _serializedData[20];
            // 0xF0 keeps bits 7-4 and any unlisted standard leaves 0. Example: DisplayPort (5)
            // turns 0xB0 into 0xB5.
            _serializedData[20] = (Byte)((existingByteValue & 0xF0) | digitalVideoInterfaceStandardByte);
        }

        void SerializeColorspace(IColorSpace colorspace)
        {
            Byte allColorSpaceSupported = 3;
            Byte yuv422 = 2;
            Byte yuv444 = 1;
            Byte undefined = 0;
            Byte colorspaceByte = undefined;

            // Both count and membership are checked, so list order does not matter, but RGB444
            // alone or any other mix falls through to 0.
            if (IsAllColorspaceSupported(colorspace))
            {
                colorspaceByte = allColorSpaceSupported;
            }
            else if (IsYUV422Only(colorspace))
            {
                colorspaceByte = yuv422;
            }
            else if (IsYUV444Only(colorspace))
            {
                colorspaceByte = yuv444;
            }

            Byte existingByteValue = _serializedData[24];
            // 0xE7 clears only bits 4-3. Example: the YCbCr422 case ORs 2 << 3 = 0x10.
            _serializedData[24] = (Byte)((existingByteValue & 0xE7) | (colorspaceByte << 3));
        }

        static Boolean IsAllColorspaceSupported(IColorSpace colorspace)
        {
            return colorspace.ColorSpaces.Count == 3 &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.RGB444) &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.YCbCr444) &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.YCbCr422);
        }

        static Boolean IsYUV422Only(IColorSpace colorspace)
        {
            return colorspace.ColorSpaces.Count == 2 &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.RGB444) &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.YCbCr422);
        }

        static Boolean IsYUV444Only(IColorSpace colorspace)
        {
            return colorspace.ColorSpaces.Count == 2 &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.RGB444) &&
                   colorspace.ColorSpaces.Contains(ColorSpaceValue.YCbCr444);
        }

        void SerializeDigitalDisplayParameters()
        {
            _serializedData[20] = 0x80;
        }

        // D6 - D5
        void SerializeSignalLevelStandard(String signalLevelStandard)
        {
            // Enum.TryParse is case-sensitive and also accepts numeric strings; a number that is
            // not one of the four listed members leaves 0 in bits 6-5, while other unparsable text
            // throws.
            if (!Enum.TryParse<SignalLevelStandard>(signalLevelStandard, out SignalLevelStandard standard))
            {
                throw new EDIDReadWriteException($"{signalLevelStandard} is not a valid signal level standard value.");
            }

            Byte levelStandardEnumValue = 0;

            switch (standard)
            {
                case SignalLevelStandard.b0_700_to_0_300_410:
                    levelStandardEnumValue = 0;
                    break;
                case SignalLevelStandard.b0_714_to_0_286_386:
                    levelStandardEnumValue = 1;
                    break;
                case SignalLevelStandard.b1_000_to_0_400_714:
                    levelStandardEnumValue = 2;
                    break;
                case SignalLevelStandard.b0_700_to_0_000_700:
                    levelStandardEnumValue = 3;
                    break;
            }

            // Example: b1_000_to_0_400_714 maps to 2, so bits 6-5 become 10 (0x40) and the other
            // bits of byte 20 are kept.
            _serializedData[20] = GetByteValue(levelStandardEnumValue);
        }

        void SerializeSyncInputsSupported(String syncInputsSupported)
        {
            // clear the 4 sync input bits       
            EDIDCalculator.ClearBit(_serializedData[20], 3);
            EDIDCalculator.ClearBit(_serializedData[20], 2);
            EDIDCalculator.ClearBit(_serializedData[20], 1);
            EDIDCalculator.ClearBit(_serializedData[20], 0);

            // Entries are split on commas, trimmed and matched exactly; unknown entries are
            // ignored, repeats set the same bit again, and a null string throws
            // NullReferenceException. Example: "Separate, Serration" sets 0x08 and 0x01.
            String[] inputArray = syncInputsSupported.Split(',');

            foreach (String singleInput in inputArray)
            {
                if (singleInput.Trim().Equals("Separate"))
                {
                    SerializeSyncSupport(0xF7, 3);
                }
                else if (singleInput.Trim().Equals("Composite"))
                {
                    SerializeSyncSupport(0xFB, 2);
                }
                else if (singleInput.Trim().Equals("Composite Green"))
                {
                    SerializeSyncSupport(0xFD, 1);
                }
                else if (singleInput.Trim().Equals("Serration"))
                {
                    SerializeSyncSupport(0xFE, 0);
                }
            }
        }

        /// <summary>
        /// 0x9F clears bits 6-5 and keeps the rest of byte 20.
        /// </summary>
        Byte GetByteValue(Int32 signalLevelStandard)
        {
            return (Byte)((_serializedData[20] & 0x9F) | (Byte)(signalLevelStandard << 5));
        }

        void SerializeSyncSupport(Int32 mask, Int32 bitShift)
        {
            // The mask clears the target bit and the shifted 1 sets it, so the net effect sets
            // exactly that bit; mask 0xF7 with shift 3 ORs in 0x08.
            _serializedData[20] = (Byte)((_serializedData[20] & mask) | (Byte)(1 << bitShift));
        }
    }
}
