/*
 * Enumerations and constants for EDID and CEA field values. Some enums give their members explicit
 * bit values, so a member can be compared with a raw byte or OR-ed into one. The others are plain
 * ordinals whose integer is their position in the declaration. The speaker and display presence
 * enums each pair a one-bit Yes with a zero No and attach Description text for display.
 */
using System.ComponentModel;

namespace RENRILIA.EDIDEditor.Model
{
    public enum AspectRatioOption
    {
        Option16x10,
        Option4x3,
        Option5x4,
        Option16x9
    }

    public enum DetailedVideoFormat
    {
        VGA,
        DisplayPortVersion11,
        DisplayPortVersion12,
        DisplayPortVersion14,
        SingleLinkDVI,
        DualLinkDVI,
        HDMIv13,
        HDMIv14,
        HDMIv20,
        HDMIv21
    }

    public enum DTDLocation
    {
        VESA,
        CEA
    }

    /// <summary>
    /// Offsets of the four descriptor slots in the base EDID block, 18 bytes apart (0x36 + 0x12 =
    /// 0x48); None is 0.
    /// </summary>
    public enum DescriptorAddress
    {
        None = 0x00,
        Descriptor1 = 0x36, // 54
        Descriptor2 = 0x48, // 72
        Descriptor3 = 0x5A, // 90
        Descriptor4 = 0x6C, // 108
    }

    public enum ChromaColor
    {
        Red,
        Green,
        Blue,
        White
    }

    public enum ChromaAxis
    {
        X,
        Y
    }

    public enum Colorimetry
    {
        AdobeRGB,
        AdobeYCC601,
        sYCC601,
        xvYCC709,
        xvYCC601,
        MD0,
        MD1,
        MD2,
        MD3,
        BT2020RGB,
        BT2020YCC,
        BT2020cYCC
    }

    public enum ContentType
    {
        Graphics,
        Photo,
        Cinema,
        Game,
    }

    public enum AudioFormat
    {
        None,
        LPCM,
        SPDIF,
        Multi,
    }

    /// <summary>
    /// No explicit values, so declaration order fixes the integer: DSC1a_Not_Supported is 0 and
    /// _16_Slice is 7, and reordering changes any cast value.
    /// </summary>
    public enum DSC_Max_Slices
    {
        DSC1a_Not_Supported,
        _1_Slice,
        _2_Slice,
        _4_Slice,
        _8_Slice,
        _8_Slice_400,
        _12_Slice,
        _16_Slice
    }

    /// <summary>
    /// Each value is a code shifted into the upper nibble, e.g. _6_Gbps_4_Lane is 3 &lt;&lt; 4 =
    /// 0b00110000; the low nibble stays 0.
    /// </summary>
    public enum DSC_Max_FRL_Rate
    {
        No_Fixed_Rate_Link = 0b00000000,
        _3_Gbps_3_Lane = 0b00010000,
        _6_Gbps_3_Lane = 0b00100000,
        _6_Gbps_4_Lane = 0b00110000,
        _8_Gbps_4_Lane = 0b01000000,
        _10_Gbps_4_Lane = 0b01010000,
        _12_Gbps_4_Lane = 0b01100000,
    }

    /// <summary>
    /// Each mask is all ones except its target field, so AND-ing a byte with it clears just that
    /// field: bits 6 and 5 for SignalLevelStandardMask, then bit 3, 2, 1 and 0 in turn for the
    /// separate, composite, green and serration sync masks.
    /// </summary>
    public static class DisplayParametersConstants
    {
        public const int SignalLevelStandardMask = 0b10011111;
        public const int SeparateSyncsMask = 0b11110111;
        public const int CompositeSyncsMask = 0b11111011;
        public const int GreenSyncsMask = 0b11111101;
        public const int SerrationSyncsMask = 0b11111110;

        public const string SyncInputsSeparate = "Separate";
        public const string SyncInputsComposite = "Composite";
        public const string SyncInputsCompositeGreen = "Composite Green";
        public const string SyncInputsSerration = "Serration";

        public const char SyncInputsDelimiter = ',';
    }

    public enum DigitalVideoInterfaceStandard
    {
        Undefined,
        DVI,
        HDMIa,
        HDMIb,
        MDDI,
        DisplayPort,
        FutureUse
    }

    /// <summary>
    /// Each value equals its bit count, so casting gives the depth directly (Bit10 is 10);
    /// Undefined is 0.
    /// </summary>
    public enum EDIDv14ColorBitDepth
    {
        Undefined = 0,
        Bit6 = 6,
        Bit8 = 8,
        Bit10 = 10,
        Bit12 = 12,
        Bit14 = 14,
        Bit16 = 16
    }

    public enum EOTF
    {
        SDR,
        HDR,
        SMPTE,
        HLG,
        FutureUse
    }

    public enum ColorSpaceValue
    {
        RGB444,
        YCbCr444,
        YCbCr422,
        YCbCr420
    }


    public enum Display
    {
        [Description("Yes")]
        Yes = 0b10000000,
        [Description("No")]
        No = 0b00000000
    }


    /// <summary>
    /// FL_FR, FC, BL_BR, BC and FLC_FRC use bits 0, 2, 3, 4 and 5, so their Yes values never
    /// overlap; FLW_FRW uses bit 7, the same bit as Display.
    /// </summary>
    public enum FL_FR
    {
        [Description("Yes")]
        Yes = 0b00000001,
        [Description("No")]
        No = 0b00000000
    }


    public enum FC
    {
        [Description("Yes")]
        Yes = 0b00000100,
        [Description("No")]
        No = 0b00000000
    }

    public enum BL_BR
    {
        [Description("Yes")]
        Yes = 0b00001000,
        [Description("No")]
        No = 0b00000000
    }

    public enum BC
    {
        [Description("Yes")]
        Yes = 0b00010000,
        [Description("No")]
        No = 0b00000000
    }


    public enum FLC_FRC
    {
        [Description("Yes")]
        Yes = 0b00100000,
        [Description("No")]
        No = 0b00000000
    }


    public enum FLW_FRW
    {
        [Description("Yes")]
        Yes = 0b10000000,
        [Description("No")]
        No = 0b00000000
    }










    public enum BtFC
    {
        [Description("Yes")]
        Yes = 0b00000010,
        [Description("No")]
        No = 0b00000000
    }

    public enum BtFL_BtFR
    {
        [Description("Yes")]
        Yes = 0b00000100,
        [Description("No")]
        No = 0b00000000
    }

}
