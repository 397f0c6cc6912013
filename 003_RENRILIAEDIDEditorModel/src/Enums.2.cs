/*
 * Enumerations and constants for the EDID model, covering image size, info frame types, luminance,
 * speaker channels, 3D stereo and structure modes, and video capability flags. A static class
 * holds established-timing labels, EDID byte offsets and sizes, single-bit values and aspect-ratio
 * numbers. None of these enums declares explicit values, so each member's number is its position
 * counted from 0.
 */
namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// ImageSize (Horizontal and Vertical)
    /// </summary>
    public enum ImageSize
    {
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, so reordering them changes the
        /// number each name stands for.
        /// </summary>
        NoAdditionalInformation,
        CorrectAspectRatio,
        CorrectSize1cm,
        CorrectSize5cm
    }

    /// <summary>
    /// HF-VSIF PB0. Represents the Info Frame type.
    /// </summary>
    public enum InfoFrameType
    {
        /// <summary>
        /// Reserved is 0 and each following type takes the next integer, up to
        /// DynamicRangeAndMastering at 7.
        /// </summary>
        Reserved,
        VendorSpecific,
        AuxiliaryVideoInformation,
        SourceProductDescription,
        Audio,
        MPEGSource,
        NTSC_VBI,
        DynamicRangeAndMastering
    }

    public enum Luminance
    {
        Max,
        Min,
        MaxFrameAverage
    }

    public enum MetadataDescriptor
    {
        Type1,
        FutureUse
    }

    public enum Optional
    {
        /// <summary>
        /// Yes is 0 and No is 1, the reverse of the bit-flag enums where No is zero, so
        /// default(Optional) is Yes.
        /// </summary>
        Yes,
        No
    }

    public enum Orientation
    {
        Horizontal, // Measured in Pixels.
        Vertical    // Measured in Lines.
    }

    public enum Polarity
    {
        Positive,
        Negative
    }

    public enum SpeakerAllocationChannel
    {
        FLFR, LFE, FC, RLRR, RC,
        FLCFRC, RLCRRC, FLWFRW,
        FLHFRH, TC, FCH
    }

    /// <summary>
    /// Enum represents the channel map according 
    /// to Speaker Allocation Data Block.
    /// </summary>
    public enum SpeakerAllocationChannel3D
    {
        /// <summary>
        /// Twenty channels numbered from 0 (FLFR) to 19 (LSdLRd) in declaration order.
        /// </summary>
        FLFR, LFE1, FC, BLBR, BC,
        FLCFRC, FLWFRW, TpFLTpFR, TpC,
        TpFC, LSRS, LFE2, TpBC, SiLSiR,
        TpSiLTpSiR, TpBLTpBR, BtFC,
        BtFLBtFR, TpLSTpRS, LSdLRd
    }

    /// <summary>
    /// Represents the StereoMode info
    /// from the HDMI Vendor specific data block view.
    /// </summary>
    public enum StereoMode
    {
        NoStereo,
        FieldSequentialRightImage,
        FieldSequentialLeftImage,
        TwoWayInterleavedRightImage,
        TwoWayInterleavedLeftImage,
        FourWayInterleaved,
        SideBySideInterleaved
    }

    /// <summary>
    /// Enum represents the structure 3D as described
    /// in the HDMI Spec.
    /// </summary>
    public enum Structure3D
    {
        FramePacking,
        FieldAlternative,
        LineAlternative,
        SideBySideFull,
        LDepth,
        LDepthGraphics,
        TopAndBottom,
        SideBySideHalf,
        /// <summary>
        /// FutureUse takes the value 8, after the eight named structures.
        /// </summary>
        FutureUse
    }

    public enum Supported
    {
        /// <summary>
        /// As with Optional, Yes is 0, so an unset Supported value reads as Yes.
        /// </summary>
        Yes,
        No
    }

    public enum VideoCapability
    {
        QY,
        QS,
        SPT1,
        SPT0,
        SIT1,
        SIT0,
        SCE1,
        SCE0
    }

    public static class TimingsConstants
    {
        public const string ET720x400At70Hz = "720 x 400 @70 Hz";
        public const string ET720x400At88Hz = "720 x 400 @88 Hz";
        public const string ET640x480At60Hz = "640 x 480 @60 Hz";
        public const string ET640x480At67Hz = "640 x 480 @67 Hz";
        public const string ET640x480At72Hz = "640 x 480 @72 Hz";
        public const string ET640x480At75Hz = "640 x 480 @75 Hz";
        public const string ET800x600At56Hz = "800 x 600 @56 Hz";
        public const string ET800x600At60Hz = "800 x 600 @60 Hz";
        public const string ET800x600At72Hz = "800 x 600 @72 Hz";
        public const string ET800x600At75Hz = "800 x 600 @75 Hz";
        public const string ET832x624At75Hz = "832 x 624 @75 Hz";
        public const string ET1024x768At87Hz = "1024 x 768 @87 Hz";
        public const string ET1024x768At60Hz = "1024 x 768 @60 Hz";
        public const string ET1024x768At70Hz = "1024 x 768 @70 Hz";
        public const string ET1024x768At75Hz = "1024 x 768 @75 Hz";
        public const string ET1280x1024At75Hz = "1280 x 1024 @75 Hz";
        public const string MT1152x870At75Hz = "1152 x 870 @75 Hz";

        public const int EstablishedTimingBufferSize = 3;
        /// <summary>
        /// Offsets are decimal byte positions. The established timings occupy bytes 35 to 37, so
        /// the standard timings start at 38, and their 16 bytes end at 53, just before the
        /// descriptors at byte 54.
        /// </summary>
        public const int EstablishedTimingsOffset = 35;

        public const int StandardTimingBufferSize = 16;
        public const int StandardTimingsOffset = 38;

        /// <summary>
        /// Each BitNBinValue equals 2 to the power N (for example, Bit5BinValue is 32), which suits
        /// masking single bits of a byte.
        /// </summary>
        public const int Bit7BinValue = 128;
        public const int Bit6BinValue = 64;
        public const int Bit5BinValue = 32;
        public const int Bit4BinValue = 16;
        public const int Bit3BinValue = 8;
        public const int Bit2BinValue = 4;
        public const int Bit1BinValue = 2;
        public const int Bit0BinValue = 1;

        /// <summary>
        /// The X and Y constants pair into the ratios 16:10, 16:9, 4:3 and 5:4. AspectRatioX4 and
        /// AspectRatioY4 are both 4 but serve different roles.
        /// </summary>
        public const int AspectRatioX16 = 16;
        public const int AspectRatioY10 = 10;
        public const int AspectRatioY9 = 9;
        public const int AspectRatioX4 = 4;
        public const int AspectRatioY3 = 3;
        public const int AspectRatioX5 = 5;
        public const int AspectRatioY4 = 4;

        /// <summary>
        /// Begins with a space, so it reads correctly when appended directly after another label.
        /// </summary>
        public const string YCbCrString = " (4:2:0)";
    }
}
