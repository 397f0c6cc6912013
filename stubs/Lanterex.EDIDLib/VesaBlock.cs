// Stand-in for the maker's EDID library (Lanterex.EDIDLib): the 128-byte EDID base block
// (vendor/product, basic display parameters, chromaticity, established and standard timings, the four descriptors).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanterex.EDIDLib
{
    public interface IEDIDVesaBlock { IEDIDVesaSegments Segments { get; } }

    internal class VesaBlock : IEDIDVesaBlock
    {
        public VesaBlock(byte[] buffer) { Segments = new VesaSegments(buffer); }
        public IEDIDVesaSegments Segments { get; }
    }

    /// <summary>The 18-byte descriptors that a base block and a CTA-861 extension both hold.</summary>
    public interface IEDIDDescriptorSegments
    {
        IEDIDDetailedTimingDescriptor[] EDIDDetailedTimingDescriptors { get; }
        IEDIDMonitorSerialNumberDescriptor EDIDMonitorSerialNumberDescriptor { get; }
    }

    public interface IEDIDVesaSegments : IEDIDDescriptorSegments
    {
        IEDIDVendorProductID EDIDVendorProductID { get; }
        IEDIDStructureVersion EDIDStructureVersion { get; }
        IEDIDDisplayAnalogFeatures EDIDDisplayAnalogFeatures { get; }
        IEDIDDisplayDigitalFeatures EDIDDisplayDigitalFeatures { get; }
        IEDIDColorCharacteristics EDIDColorCharacteristics { get; }
        IEDIDEstablishedTimings EDIDEstablishedTimings { get; }
        IEDIDStandardTimings EDIDStandardTimings { get; }
        IEDIDMonitorNameDescriptor[] EDIDMonitorNameDescriptor { get; }
        IEDIDMonitorRangeLimitsDescriptor[] EDIDMonitorRangeLimitsDescriptors { get; }
        IEDIDMonitorASCIIStringDescriptor[] EDIDMonitorASCIIStringDescriptors { get; }
        IEDIDMonitorColorPointDescriptor[] EDIDMonitorColorPointDescriptors { get; }
        IEDIDMonitorStandardTimingsDescriptor[] EDIDMonitorStandardTimingsDescriptors { get; }
        IEDIDCell[] EDIDMonitorDummyDescriptors { get; }
        IEDIDExtensionFlag EDIDExtensionFlag { get; }
    }

    internal class VesaSegments : IEDIDVesaSegments
    {
        private class C : Cell, IEDIDVendorProductID, IEDIDStructureVersion, IEDIDColorCharacteristics, IEDIDEstablishedTimings,
            IEDIDStandardTimings, IEDIDExtensionFlag
        {
            public C(byte[] b) : base(b, 0, 128) { }
        }
        private class Analog : Cell, IEDIDDisplayAnalogFeatures { public Analog(byte[] b) : base(b, 0, 128) { } }
        private class Digital : Cell, IEDIDDisplayDigitalFeatures { public Digital(byte[] b) : base(b, 0, 128) { } }
        private class Dtd : Cell, IEDIDDetailedTimingDescriptor { public Dtd(byte[] b, int at) : base(b, at, 18) { } }
        private class Name : Cell, IEDIDMonitorNameDescriptor { public Name(byte[] b, int at) : base(b, at, 18) { } }
        private class Serial : Cell, IEDIDMonitorSerialNumberDescriptor { public Serial(byte[] b, int at) : base(b, at, 18) { } }
        private class Ascii : Cell, IEDIDMonitorASCIIStringDescriptor { public Ascii(byte[] b, int at) : base(b, at, 18) { } }
        private class Range : Cell, IEDIDMonitorRangeLimitsDescriptor { public Range(byte[] b, int at) : base(b, at, 18) { } }
        private class ColorPoints : Cell, IEDIDMonitorColorPointDescriptor { public ColorPoints(byte[] b, int at) : base(b, at, 18) { } }
        private class StdTimings : Cell, IEDIDMonitorStandardTimingsDescriptor { public StdTimings(byte[] b, int at) : base(b, at, 18) { } }

        public VesaSegments(byte[] b)
        {
            var all = new C(b);
            EDIDVendorProductID = all;
            EDIDStructureVersion = all;
            EDIDColorCharacteristics = all;
            EDIDEstablishedTimings = all;
            EDIDStandardTimings = all;
            EDIDExtensionFlag = all;
            if ((b[20] & 0x80) == 0)
                EDIDDisplayAnalogFeatures = new Analog(b);
            else
                EDIDDisplayDigitalFeatures = new Digital(b);

            var dtds = new List<IEDIDDetailedTimingDescriptor>();
            var names = new List<IEDIDMonitorNameDescriptor>();
            var ranges = new List<IEDIDMonitorRangeLimitsDescriptor>();
            var texts = new List<IEDIDMonitorASCIIStringDescriptor>();
            var points = new List<IEDIDMonitorColorPointDescriptor>();
            var timings = new List<IEDIDMonitorStandardTimingsDescriptor>();
            var dummies = new List<IEDIDCell>();
            for (int at = 0x36; at <= 0x6C; at += 18)
            {
                if (b[at] != 0 || b[at + 1] != 0)
                {
                    dtds.Add(new Dtd(b, at));
                    continue;
                }
                switch (b[at + 3])
                {
                    case 0xFF: EDIDMonitorSerialNumberDescriptor = new Serial(b, at); break;
                    case 0xFE: texts.Add(new Ascii(b, at)); break;
                    case 0xFD: ranges.Add(new Range(b, at)); break;
                    case 0xFC: names.Add(new Name(b, at)); break;
                    case 0xFB: points.Add(new ColorPoints(b, at)); break;
                    case 0xFA: timings.Add(new StdTimings(b, at)); break;
                    case 0x10: dummies.Add(new Cell(b, at, 18)); break;
                }
            }
            EDIDDetailedTimingDescriptors = dtds.ToArray();
            EDIDMonitorNameDescriptor = names.ToArray();
            EDIDMonitorRangeLimitsDescriptors = ranges.ToArray();
            EDIDMonitorASCIIStringDescriptors = texts.ToArray();
            EDIDMonitorColorPointDescriptors = points.ToArray();
            EDIDMonitorStandardTimingsDescriptors = timings.ToArray();
            EDIDMonitorDummyDescriptors = dummies.ToArray();
        }

        public IEDIDVendorProductID EDIDVendorProductID { get; }
        public IEDIDStructureVersion EDIDStructureVersion { get; }
        public IEDIDDisplayAnalogFeatures EDIDDisplayAnalogFeatures { get; }
        public IEDIDDisplayDigitalFeatures EDIDDisplayDigitalFeatures { get; }
        public IEDIDColorCharacteristics EDIDColorCharacteristics { get; }
        public IEDIDEstablishedTimings EDIDEstablishedTimings { get; }
        public IEDIDStandardTimings EDIDStandardTimings { get; }
        public IEDIDDetailedTimingDescriptor[] EDIDDetailedTimingDescriptors { get; }
        public IEDIDMonitorNameDescriptor[] EDIDMonitorNameDescriptor { get; }
        public IEDIDMonitorRangeLimitsDescriptor[] EDIDMonitorRangeLimitsDescriptors { get; }
        public IEDIDMonitorSerialNumberDescriptor EDIDMonitorSerialNumberDescriptor { get; }
        public IEDIDMonitorASCIIStringDescriptor[] EDIDMonitorASCIIStringDescriptors { get; }
        public IEDIDMonitorColorPointDescriptor[] EDIDMonitorColorPointDescriptors { get; }
        public IEDIDMonitorStandardTimingsDescriptor[] EDIDMonitorStandardTimingsDescriptors { get; }
        public IEDIDCell[] EDIDMonitorDummyDescriptors { get; }
        public IEDIDExtensionFlag EDIDExtensionFlag { get; }
    }

    // ---- bytes 8-19: vendor, product, version ----
    public interface IEDIDVendorProductID : IEDIDCell
    {
        /// <summary>Three-letter PNP id from the big-endian word at bytes 8-9 (5 bits a letter, 'A' = 1).</summary>
        string ManufactureID
        {
            get
            {
                int id = this.B(8) << 8 | this.B(9);
                return new string(new[] { (char)('@' + (id >> 10 & 0x1F)), (char)('@' + (id >> 5 & 0x1F)), (char)('@' + (id & 0x1F)) });
            }
        }

        /// <summary>Product code (little-endian word at bytes 10-11) as 4 hex digits.</summary>
        string IDProductCode => (this.B(11) << 8 | this.B(10)).ToString("X4");
        uint SerialNumber => (uint)(this.B(15) << 24 | this.B(14) << 16 | this.B(13) << 8 | this.B(12));
        int WeekOfManufacture => this.B(16);
        int YearOfManufacture => this.B(17) + 1990;
    }

    public interface IEDIDStructureVersion : IEDIDCell
    {
        int VersionNumber => this.B(18);
        int RevisionNumber => this.B(19);
    }

    // ---- bytes 20-24: basic display parameters ----
    public enum VideoInputSignal { Analog, Digital }
    public enum Standby { NotSupported, StandbySupported }
    public enum Suspend { NotSupported, SuspendSupported }
    public enum LowPower { NotSupported, LowPowerSupported }
    public enum SeparateSyncs { NotSupported, eSeparateSyncs }
    public enum CompositeSyncs { NotSupported, eCompositeSyncs }
    public enum GreenOnSyncs { NotSupported, eGreenOnSyncs }
    public enum SerrationVsyncs { NotSupported, eSerrationVsyncs }
    /// <summary>Byte 24 bit 2: set when sRGB is the default colour space (the value is that bit).</summary>
    public enum StandardDefaultColorSpace { Undefined = 0, sRGB = 4, NotDefinedSRGB = sRGB }
    /// <summary>Byte 20 bits 6-5 of an analog EDID (video white / sync levels).</summary>
    public enum SignalLevelStandard { b0_700_to_0_300_410, b0_714_to_0_286_386, b1_000_to_0_400_714, b0_700_to_0_000_700, BlackPt_700W_300S_1OV = b0_700_to_0_300_410 }
    /// <summary>Byte 20 bits 6-4 of an EDID 1.4 digital input; the HDMI deep-colour names alias the same depths.</summary>
    public enum ColorBitDepth
    {
        BitDepthNotDefinedOrDigitalSrouce = 0, Six = 1, Eight = 2, Ten = 3, Twelve = 4, Fourteen = 5, Sixteen = 6, Reserved = 7,
        Bit6 = Six, Bit8 = Eight, Bit10 = Ten, Bit12 = Twelve, Bit14 = Fourteen, Bit16 = Sixteen,
        DC8Bits = Eight, DC30Bits = Ten, DC36Bits = Twelve, DC48Bits = Sixteen,
        YUV444_30Bit = Ten, YUV444_36Bit = Twelve, YUV444_48Bit = Sixteen,
        ColorBitDepthUnDefined = 0, Undefined = 0, Unknown = Reserved, ColorBitDepthTenBit = Ten, ColorBitDepthTwelveBit = Twelve
    }
    /// <summary>Byte 24 bits 4-3 of an EDID 1.4 digital input (RGB 4:4:4 always).</summary>
    public enum ColorEncodingFormat { RGB_444, YCbCr_444, YCbCr_422, YCbCr_444_AND_422 }
    public enum DigitalVideoInterfaceStandardSupported { Undefined, DVI, HDMIa, HDMIb, MDDI, DisplayPort, FutureUse }

    public interface IEDIDDisplayFeatures : IEDIDCell
    {
        int MaxHorizontalImageSize => this.B(21);
        int MaxVerticalImageSize => this.B(22);
        double Gamma => this.B(23) == 0xFF ? 0 : (this.B(23) + 100) / 100.0;
        StandardDefaultColorSpace StandardDefaultColorSpace => (StandardDefaultColorSpace)(this.B(24) & 4);
        Standby Standby => (Standby)(this.B(24) >> 7 & 1);
        Suspend Suspend => (Suspend)(this.B(24) >> 6 & 1);
        LowPower LowPower => (LowPower)(this.B(24) >> 5 & 1);
    }

    public interface IEDIDDisplayAnalogFeatures : IEDIDDisplayFeatures
    {
        VideoInputSignal VideoInputSignal => VideoInputSignal.Analog;
        SignalLevelStandard SignalLevelStandard => (SignalLevelStandard)(this.B(20) >> 5 & 3);
        SeparateSyncs SeparateSyncs => (SeparateSyncs)(this.B(20) >> 3 & 1);
        CompositeSyncs CompositeSyncs => (CompositeSyncs)(this.B(20) >> 2 & 1);
        GreenOnSyncs GreenOnSyncs => (GreenOnSyncs)(this.B(20) >> 1 & 1);
        SerrationVsyncs SerrationVsyncs => (SerrationVsyncs)(this.B(20) & 1);
    }

    public interface IEDIDDisplayDigitalFeatures : IEDIDDisplayFeatures
    {
        VideoInputSignal VideoInputSignal => VideoInputSignal.Digital;
        private bool IsV14 => this.B(18) == 1 && this.B(19) >= 4;
        ColorBitDepth ColorBitDepth => IsV14 ? (ColorBitDepth)(this.B(20) >> 4 & 7) : ColorBitDepth.BitDepthNotDefinedOrDigitalSrouce;
        DigitalVideoInterfaceStandardSupported DigitalVideoInterfaceStandardSupported =>
            !IsV14 ? DigitalVideoInterfaceStandardSupported.Undefined
            : (this.B(20) & 0xF) > 5 ? DigitalVideoInterfaceStandardSupported.FutureUse : (DigitalVideoInterfaceStandardSupported)(this.B(20) & 0xF);
        ColorEncodingFormat ColorEncodingFormat => IsV14 ? (ColorEncodingFormat)(this.B(24) >> 3 & 3) : ColorEncodingFormat.RGB_444;
    }

    // ---- bytes 25-34: chromaticity, 10-bit binary fractions ----
    public interface IEDIDColorCharacteristics : IEDIDCell
    {
        private double Chroma(int high, int lowByte, int shift) => (this.B(high) << 2 | this.B(lowByte) >> shift & 3) / 1024.0;
        double RedX => Chroma(27, 25, 6);
        double RedY => Chroma(28, 25, 4);
        double GreenX => Chroma(29, 25, 2);
        double GreenY => Chroma(30, 25, 0);
        double BlueX => Chroma(31, 26, 6);
        double BlueY => Chroma(32, 26, 4);
        double WhiteX => Chroma(33, 26, 2);
        double WhiteY => Chroma(34, 26, 0);
    }

    // ---- bytes 35-37: established timings ----
    public interface IEDIDEstablishedTimings : IEDIDCell
    {
        IEDIDSupportedTimings SupportedTimings => new EstablishedTimings(this);
        IEDIDManufacturerReservedTiming ManufacturerReservedTiming => new EstablishedTimings(this);
    }

    public interface IEDIDSupportedTimings
    {
        bool _720x400_70Hz { get; } bool _720x400_88Hz { get; } bool _640x480_60Hz { get; } bool _640x480_67Hz { get; }
        bool _640x480_72Hz { get; } bool _640x480_75Hz { get; } bool _800x600_56Hz { get; } bool _800x600_60Hz { get; }
        bool _800x600_72Hz { get; } bool _800x600_75Hz { get; } bool _832x624_75Hz { get; } bool _1024x768_87Hz { get; }
        bool _1024x768_60Hz { get; } bool _1024x768_70Hz { get; } bool _1024x768_75Hz { get; } bool _1280x1024_75Hz { get; }
        IEnumerable<ISummaryTimings> SupportedList { get; }
    }

    public interface IEDIDManufacturerReservedTiming { bool _1152x87_75Hz { get; } }

    internal class EstablishedTimings : IEDIDSupportedTimings, IEDIDManufacturerReservedTiming
    {
        // Bit 7 of byte 35 first, down to bit 0 of byte 36 (VESA EDID established timings I and II).
        private static readonly int[,] Modes =
        {
            { 720, 400, 70 }, { 720, 400, 88 }, { 640, 480, 60 }, { 640, 480, 67 }, { 640, 480, 72 }, { 640, 480, 75 }, { 800, 600, 56 }, { 800, 600, 60 },
            { 800, 600, 72 }, { 800, 600, 75 }, { 832, 624, 75 }, { 1024, 768, 87 }, { 1024, 768, 60 }, { 1024, 768, 70 }, { 1024, 768, 75 }, { 1280, 1024, 75 }
        };
        private readonly IEDIDCell _cell;

        public EstablishedTimings(IEDIDCell cell) { _cell = cell; }

        private bool Has(int index) => _cell.Bit(35 + index / 8, 7 - index % 8);

        public bool _720x400_70Hz => Has(0);
        public bool _720x400_88Hz => Has(1);
        public bool _640x480_60Hz => Has(2);
        public bool _640x480_67Hz => Has(3);
        public bool _640x480_72Hz => Has(4);
        public bool _640x480_75Hz => Has(5);
        public bool _800x600_56Hz => Has(6);
        public bool _800x600_60Hz => Has(7);
        public bool _800x600_72Hz => Has(8);
        public bool _800x600_75Hz => Has(9);
        public bool _832x624_75Hz => Has(10);
        public bool _1024x768_87Hz => Has(11);
        public bool _1024x768_60Hz => Has(12);
        public bool _1024x768_70Hz => Has(13);
        public bool _1024x768_75Hz => Has(14);
        public bool _1280x1024_75Hz => Has(15);
        public bool _1152x87_75Hz => _cell.Bit(37, 7);

        public IEnumerable<ISummaryTimings> SupportedList
        {
            get
            {
                var list = Enumerable.Range(0, 16).Where(Has)
                    .Select(i => (ISummaryTimings)new SummaryTimings(Modes[i, 0], Modes[i, 1], Modes[i, 2], i == 11, Modes[i, 2], "")).ToList();
                if (_1152x87_75Hz)
                    list.Add(new SummaryTimings(1152, 870, 75, false, 75, ""));
                return list;
            }
        }
    }

    // ---- bytes 38-53 and descriptor FA: standard timings ----
    /// <summary>Bits 7-6 of a standard timing's second byte: 00 16:10, 01 4:3, 10 5:4, 11 16:9.</summary>
    public enum ImageAspectRatio { Byte01A8Format, Byte0534Format, Byte0554Format, Byte14A4Format }

    public interface IEDIDStandardTimings : IEDIDCell
    {
        IEDIDStandardTimingID[] STDTimingIdentifications => StandardTimingID.Read(this, 38, 8);
    }

    public interface IEDIDStandardTimingID
    {
        int ActivePixelsHorizontal { get; }
        int ActivePixelsVertical { get; }
        int ImageRefreshRate { get; }
        ImageAspectRatio ImageAspectRatio { get; }
    }

    internal class StandardTimingID : IEDIDStandardTimingID
    {
        /// <summary>The used 2-byte identifications (01 01 and 00 00 mark unused slots).</summary>
        public static IEDIDStandardTimingID[] Read(IEDIDCell cell, int from, int count) =>
            Enumerable.Range(0, count).Select(i => new { b0 = cell.B(from + 2 * i), b1 = cell.B(from + 2 * i + 1) })
                .Where(t => !(t.b0 == 1 && t.b1 == 1) && t.b0 != 0)
                .Select(t => (IEDIDStandardTimingID)new StandardTimingID(t.b0, t.b1)).ToArray();

        private StandardTimingID(int b0, int b1)
        {
            ActivePixelsHorizontal = (b0 + 31) * 8;
            ImageAspectRatio = (ImageAspectRatio)(b1 >> 6);
            ImageRefreshRate = (b1 & 0x3F) + 60;
            int[] num = { 10, 3, 4, 9 }, den = { 16, 4, 5, 16 };
            ActivePixelsVertical = ActivePixelsHorizontal * num[b1 >> 6] / den[b1 >> 6];
        }

        public int ActivePixelsHorizontal { get; }
        public int ActivePixelsVertical { get; }
        public int ImageRefreshRate { get; }
        public ImageAspectRatio ImageAspectRatio { get; }
    }

    // ---- bytes 54-125: 18-byte descriptors ----
    public enum HorizontalPolarity { Negative, PositiveHigh }
    public enum VerticalPolarity { Negative, PositiveHigh }
    public enum InterlacedMode { NonInterlaced = 0, InterlacedNormalDisplay = 0x80 }
    /// <summary>Flag values of a detailed timing descriptor's byte 17.</summary>
    public static class DetailedTimingDescriptorAttribute
    {
        public const InterlacedMode INTERLACED_MODE = InterlacedMode.InterlacedNormalDisplay;
    }

    /// <summary>A detailed timing's totals, blanking and sync offsets in pixels and lines.</summary>
    public interface IDetailedVideoTiming
    {
        int HTotal { get; }
        int VTotal { get; }
        int HBlanking { get; }
        int VBlanking { get; }
        int HSyncOffset { get; }
        int VSyncOffset { get; }
    }

    internal class DetailedVideoTiming : IDetailedVideoTiming
    {
        public DetailedVideoTiming(IEDIDDetailedTimingDescriptor d)
        {
            HBlanking = d.HorizontalBlanking;
            VBlanking = d.VerticalBlanking;
            HTotal = d.HorizontalActive + HBlanking;
            VTotal = d.VerticalActive + VBlanking;
            HSyncOffset = d.HorizontalSyncOffset;
            VSyncOffset = d.VerticalSyncOffset;
        }

        public int HTotal { get; }
        public int VTotal { get; }
        public int HBlanking { get; }
        public int VBlanking { get; }
        public int HSyncOffset { get; }
        public int VSyncOffset { get; }
    }

    public enum StereoMode { NormalDisplay, FieldSequentialRightImage, FieldSequentialLeftImage, TwoWayInterleavedRightImage, TwoWayInterleavedLeftImage, FourWayInterleaved, SideBySideInterleaved }

    public interface IEDIDDetailedTimingDescriptor : IEDIDCell
    {
        /// <summary>Pixel clock in MHz (bytes 0-1 in units of 10 kHz).</summary>
        double PixelClock => (this.B(1) << 8 | this.B(0)) / 100.0;
        int HorizontalActive => this.B(2) | (this.B(4) >> 4) << 8;
        int HorizontalBlanking => this.B(3) | (this.B(4) & 0xF) << 8;
        int VerticalActive => this.B(5) | (this.B(7) >> 4) << 8;
        int VerticalBlanking => this.B(6) | (this.B(7) & 0xF) << 8;
        int HorizontalSyncOffset => this.B(8) | (this.B(11) >> 6 & 3) << 8;
        int HorizontalSyncPulse => this.B(9) | (this.B(11) >> 4 & 3) << 8;
        int VerticalSyncOffset => this.B(10) >> 4 | (this.B(11) >> 2 & 3) << 4;
        int VerticalSyncPulse => this.B(10) & 0xF | (this.B(11) & 3) << 4;
        int HorizontalImageSize => this.B(12) | (this.B(14) >> 4) << 8;
        int VerticalImageSize => this.B(13) | (this.B(14) & 0xF) << 8;
        int HorizontalBorder => this.B(15);
        int VerticalBorder => this.B(16);
        /// <summary>Line rate in kHz.</summary>
        double HFrequency => PixelClock * 1000 / (HorizontalActive + HorizontalBlanking);
        /// <summary>Field rate in Hz.</summary>
        double VerticalFrequency => Math.Round(PixelClock * 1e6 / ((HorizontalActive + HorizontalBlanking) * (VerticalActive + VerticalBlanking)), 2);
        IDetailedVideoTiming VideoTiming => new DetailedVideoTiming(this);
        string RefreshMode => InterlacedMode == InterlacedMode.InterlacedNormalDisplay ? "Interlaced" : "Progressive";
        HorizontalPolarity HorizontalPolarity => (HorizontalPolarity)(this.B(17) >> 1 & 1);
        VerticalPolarity VerticalPolarity => (VerticalPolarity)(this.B(17) >> 2 & 1);
        InterlacedMode InterlacedMode => (InterlacedMode)(this.B(17) & 0x80);
        StereoMode StereoMode
        {
            get
            {
                int bits = (this.B(17) >> 4 & 6) | (this.B(17) & 1);
                // bits 6-5 and 0: 00x normal, 010 right, 100 left, 011 2-way right, 101 2-way left, 110 4-way, 111 side by side
                return bits < 2 ? StereoMode.NormalDisplay : (StereoMode)new[] { 0, 0, 1, 3, 2, 4, 5, 6 }[bits];
            }
        }
    }

    internal static class DescriptorText
    {
        /// <summary>Text of bytes 5-17, ended by a line feed and padded with spaces.</summary>
        public static string Read(IEDIDCell cell)
        {
            var text = Encoding.ASCII.GetString(cell.Bytes(5, 13));
            int end = text.IndexOf('\n');
            return (end >= 0 ? text.Substring(0, end) : text).TrimEnd(' ', '\0');
        }
    }

    public interface IEDIDMonitorNameDescriptor : IEDIDCell { string MonitorName => DescriptorText.Read(this); }
    public interface IEDIDMonitorSerialNumberDescriptor : IEDIDCell { string MonitorSerialNumber => DescriptorText.Read(this); }
    public interface IEDIDMonitorASCIIStringDescriptor : IEDIDCell { string ASCIIStringDescriptor => DescriptorText.Read(this); }

    /// <summary>Byte 10 of the range limits descriptor.</summary>
    public enum SecondaryGTFSupport { DefaultGTF = 0, RangeLimitsOnly = 1, SecondaryGTF = 2, CVT = 4 }

    public interface IEDIDMonitorRangeLimitsDescriptor : IEDIDCell
    {
        // Byte 4 (EDID 1.4): +255 offsets for the maximum (bits 1, 3) and minimum (bits 0, 2) rates.
        int MinVerticalRate => this.B(5) + ((this.B(4) & 3) == 3 ? 255 : 0);
        int MaxVerticalRate => this.B(6) + ((this.B(4) & 2) != 0 ? 255 : 0);
        int MinHorizontalRate => this.B(7) + ((this.B(4) & 0xC) == 0xC ? 255 : 0);
        int MaxHorizontalRate => this.B(8) + ((this.B(4) & 8) != 0 ? 255 : 0);
        /// <summary>MHz (byte 9 in units of 10 MHz).</summary>
        int MaxSupportedPixelClock => this.B(9) * 10;
        SecondaryGTFSupport SecondaryGTFSupport => (SecondaryGTFSupport)this.B(10);
    }

    public interface IEDIDMonitorColorPointDescriptor : IEDIDCell
    {
        IEDIDColorPoint[] ColorPoints => new[] { 5, 10 }.Where(i => this.B(i) != 0).Select(i => (IEDIDColorPoint)new ColorPoint(this, i)).ToArray();
    }

    public interface IEDIDColorPoint { int WhitePointIndexNumber { get; } double WhiteX { get; } double WhiteY { get; } double Gamma { get; } }

    internal class ColorPoint : IEDIDColorPoint
    {
        public ColorPoint(IEDIDCell cell, int at)
        {
            WhitePointIndexNumber = cell.B(at);
            WhiteX = (cell.B(at + 2) << 2 | cell.B(at + 1) >> 2 & 3) / 1024.0;
            WhiteY = (cell.B(at + 3) << 2 | cell.B(at + 1) & 3) / 1024.0;
            Gamma = cell.B(at + 4) == 0xFF ? 0 : (cell.B(at + 4) + 100) / 100.0;
        }

        public int WhitePointIndexNumber { get; }
        public double WhiteX { get; }
        public double WhiteY { get; }
        public double Gamma { get; }
    }

    public interface IEDIDMonitorStandardTimingsDescriptor : IEDIDCell
    {
        IEDIDStandardTimingID[] STDTimingIdentifications => StandardTimingID.Read(this, 5, 6);
    }

    // ---- bytes 126-127 ----
    public interface IEDIDExtensionFlag : IEDIDCell
    {
        int ExtensionFlag => this.B(126);
        int ChecksumValue => this.B(127);
    }
}
