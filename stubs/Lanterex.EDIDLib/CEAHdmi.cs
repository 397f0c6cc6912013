// Stand-in for the maker's EDID library (Lanterex.EDIDLib): the HDMI vendor-specific data block (OUI 00-0C-03),
// the HDMI Forum VSDB (OUI C4-5D-D8) and the InfoFrame data block, from the public HDMI 1.4/2.x and CTA-861 layouts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanterex.EDIDLib
{
    /// <summary>
    /// Enums and default interface members turn the bytes of an HDMI VSDB, an HDMI Forum VSDB and
    /// an InfoFrame data block into flags, numbers and lists, by shifting and masking bytes at
    /// fixed offsets. Every property is computed again on each access, and nothing is cached. In
    /// the HDMI VSDB, VideoAt skips the optional latency pairs to find the HDMI video byte, and the
    /// HDMI_VIC list and 3D fields follow it. The InfoFrame block walks its descriptors, using each
    /// header byte to find where the next descriptor starts. The small internal classes only carry
    /// the parsed results.
    /// </summary>
    public enum HdmiVideoPresent { NotPresent, Present, AdditionalVideoFormats = Present }
    public enum Is3DPresent { Not3DPresent, Supported }
    public enum AI { UnableToIndicate, Supported }
    public enum DualDVI { Zero, One, Supported = One }
    public enum DCY444 { Zero, Y444, Supported = Y444 }
    public enum DC30BpP { NotSupported, PixelsSupported30bits, Supported = PixelsSupported30bits }
    public enum DC36BpP { NotSupported, PixelsSupported36bits, Supported = PixelsSupported36bits }
    public enum DC48BpP { NotSupported, PixelsSupported48bits, Supported = PixelsSupported48bits }
    public enum CNC0 { NotSupported, EnabledGraphics, Supported = EnabledGraphics } public enum CNC1 { NotSupported, EnabledPhoto, Supported = EnabledPhoto }
    public enum CNC2 { NotSupported, EnabledCinema, Supported = EnabledCinema } public enum CNC3 { NotSupported, EnabledGame, Supported = EnabledGame }
    public enum ILatencyPresent { NotPresent, Present }
    public enum ImageSizeHdmi { NoInformation, AspectRatioOnly, SizeInCentimetres, SizeIn5Centimetres }
    public enum MultiPresent3D { None, StructureAll, StructureAllAndMask, Reserved }
    /// <summary>HDMI 3D_Structure values.</summary>
    public enum Structure3D
    {
        FramePacking = 0, FieldAlternative = 1, LineAlternative = 2, SideBySideFull = 3, LDepth = 4, LDepthGraphics = 5, TopAndBottom = 6,
        Reserved = 7, SideBySideHalf = 8
    }

    public interface ICEAHdmiVSDBVideoDescriptor { int VIC { get; } int HActive { get; } int VActive { get; } double VFrequency { get; } double MinVFrequency { get; } string Description { get; } }
    public interface ICEAHdmi2DVICOrder { int VICOrder { get; } Structure3D Structure3D { get; } }
    public interface ICEAHdmi3DStructure { IList<Structure3D> Structure3D_ALL { get; } IList<int> MaskedVICs { get; } IList<ICEAHdmi2DVICOrder> Hdmi2DVICOrders { get; } }

    /// <summary>HDMI VSDB: OUI (1-3), CEC address (4-5), flags (6), Max_TMDS_Clock (7), latency/video flags (8),
    /// then latencies, the HDMI video byte, HDMI_VIC list and 3D fields.</summary>
    public interface ICEAHdmiVSDB : ICEADataBlockBase
    {
        string IEEERegID => this.Hex24(1);
        string CECPhysicalAddress => $"{this.B(4) >> 4}.{this.B(4) & 0xF}.{this.B(5) >> 4}.{this.B(5) & 0xF}";
        /// <summary>The raw block, header byte included.</summary>
        byte[] DrawData => this.Bytes(0, this.Len());
        AI SupportedAI => (AI)(this.B(6) >> 7 & 1);
        DC48BpP Supported48BitPerPixel => (DC48BpP)(this.B(6) >> 6 & 1);
        DC36BpP Supported36BitPerPixel => (DC36BpP)(this.B(6) >> 5 & 1);
        DC30BpP Supported30BitPerPixel => (DC30BpP)(this.B(6) >> 4 & 1);
        DCY444 SupportedDCY444 => (DCY444)(this.B(6) >> 3 & 1);
        DualDVI SupportedDualDVI => (DualDVI)(this.B(6) & 1);
        CNC0 CNC0 => (CNC0)(this.B(8) & 1);
        CNC1 CNC1 => (CNC1)(this.B(8) >> 1 & 1);
        CNC2 CNC2 => (CNC2)(this.B(8) >> 2 & 1);
        CNC3 CNC3 => (CNC3)(this.B(8) >> 3 & 1);
        HdmiVideoPresent HdmiVideoPresent => this.Len() > 8 ? (HdmiVideoPresent)(this.B(8) >> 5 & 1) : HdmiVideoPresent.NotPresent;

        /// <summary>Offset of the byte after the latency fields (the HDMI video byte when present).</summary>
        private int VideoAt => 9 + (this.Bit(8, 7) ? 2 : 0) + (this.Bit(8, 6) ? 2 : 0);
        private int VicLength => HdmiVideoPresent == HdmiVideoPresent.Present ? this.B(VideoAt + 1) >> 5 : 0;
        Is3DPresent Is3DPresent => HdmiVideoPresent == HdmiVideoPresent.Present ? (Is3DPresent)(this.B(VideoAt) >> 7) : Is3DPresent.Not3DPresent;
        MultiPresent3D MultiPresent3D => HdmiVideoPresent == HdmiVideoPresent.Present ? (MultiPresent3D)(this.B(VideoAt) >> 5 & 3) : MultiPresent3D.None;
        ImageSizeHdmi ImageSize => HdmiVideoPresent == HdmiVideoPresent.Present ? (ImageSizeHdmi)(this.B(VideoAt) >> 3 & 3) : ImageSizeHdmi.NoInformation;

        IList<ICEAHdmiVSDBVideoDescriptor> HDMIVideoDescriptors =>
            Enumerable.Range(VideoAt + 2, VicLength).Select(i => (ICEAHdmiVSDBVideoDescriptor)new HdmiVideoDescriptor(this.B(i))).ToList();

        /// <summary>3D_Structure_ALL and 3D_MASK (as set by 3D_Multi_present), then the 2D_VIC_order entries up to HDMI_3D_LEN.</summary>
        ICEAHdmi3DStructure HDMI3DStructure
        {
            get
            {
                if (Is3DPresent != Is3DPresent.Supported)
                    return null;
                int at = VideoAt + 2 + VicLength, end = at + (this.B(VideoAt + 1) & 0x1F);
                var result = new Hdmi3DStructure();
                if (MultiPresent3D == MultiPresent3D.StructureAll || MultiPresent3D == MultiPresent3D.StructureAllAndMask)
                {
                    int all = this.B(at) << 8 | this.B(at + 1);
                    result.Structure3D_ALL = Enumerable.Range(0, 16).Where(i => (all >> i & 1) == 1).Select(i => (Structure3D)i).ToList();
                    at += 2;
                }
                if (MultiPresent3D == MultiPresent3D.StructureAllAndMask)
                {
                    int mask = this.B(at) << 8 | this.B(at + 1);
                    result.MaskedVICs = Enumerable.Range(0, 16).Where(i => (mask >> i & 1) == 1).ToList();
                    at += 2;
                }
                while (at < end && at < this.Len())
                {
                    var order = new Hdmi2DVICOrder { VICOrder = this.B(at) >> 4, Structure3D = (Structure3D)(this.B(at) & 0xF) };
                    result.Hdmi2DVICOrders.Add(order);
                    at += (int)order.Structure3D >= 8 ? 2 : 1;
                }
                return result;
            }
        }
    }

    /// <summary>An HDMI VSDB whose latency fields are present (byte 8 bits 7/6): latencies in ms ((value-1)*2).</summary>
    public interface ICEAHdmiLatencyVSDB : ICEAHdmiVSDB
    {
        private int Ms(int at) => this.B(at) == 0 ? 0 : (this.B(at) - 1) * 2;
        int VideoLatency => this.Bit(8, 7) ? Ms(9) : 0;
        int AudioLatency => this.Bit(8, 7) ? Ms(10) : 0;
        ILatencyPresent InterlacedLatencyPresent => (ILatencyPresent)(this.B(8) >> 6 & 1);
        int InterlacedVideoLatency => this.Bit(8, 6) ? Ms(this.Bit(8, 7) ? 11 : 9) : 0;
        int InterlacedAudioLatency => this.Bit(8, 6) ? Ms(this.Bit(8, 7) ? 12 : 10) : 0;
    }

    internal class Hdmi3DStructure : ICEAHdmi3DStructure
    {
        public IList<Structure3D> Structure3D_ALL { get; set; } = new List<Structure3D>();
        public IList<int> MaskedVICs { get; set; }
        public IList<ICEAHdmi2DVICOrder> Hdmi2DVICOrders { get; } = new List<ICEAHdmi2DVICOrder>();
    }

    internal class Hdmi2DVICOrder : ICEAHdmi2DVICOrder
    {
        public int VICOrder { get; set; }
        public Structure3D Structure3D { get; set; }
    }

    /// <summary>HDMI_VIC 1-4 (HDMI 1.4b): the 4K formats.</summary>
    internal class HdmiVideoDescriptor : ICEAHdmiVSDBVideoDescriptor
    {
        public HdmiVideoDescriptor(int vic)
        {
            VIC = vic;
            int[] h = { 0, 3840, 3840, 3840, 4096 }, rate = { 0, 30, 25, 24, 24 };
            if (vic >= 1 && vic <= 4)
            {
                HActive = h[vic];
                VActive = 2160;
                VFrequency = rate[vic];
                MinVFrequency = vic == 2 ? 25 : Math.Round(rate[vic] * 1000 / 1001.0, 2);
            }
            Description = vic >= 1 && vic <= 4 ? $"{HActive}x{VActive}p @ {VFrequency}Hz" : $"HDMI VIC {vic}";
        }

        public int VIC { get; }
        public int HActive { get; }
        public int VActive { get; }
        public double VFrequency { get; }
        public double MinVFrequency { get; }
        public string Description { get; }
    }

    // ---------------- HDMI Forum VSDB ----------------
    public enum OSDDisparity3D { Unsupported, Supported } public enum DualView { Unsupported, Supported } public enum IndependentView { Unsupported, Supported }
    public enum LTE340McscScramble { Unsupported, Supported } public enum CCBPCI { Unsupported, Supported } public enum RRCapable { Unsupported, Supported }
    public enum SCDCPresent { Unsupported, Supported } public enum DC30Bit420 { Unsupported, Supported } public enum DC36Bit420 { Unsupported, Supported }
    public enum DC48Bit420 { Unsupported, Supported } public enum MDelta { Unsupported, Supported } public enum CinemaVRR { Unsupported, Supported }
    public enum CNMVRR { Unsupported, Supported } public enum FastVActive { Unsupported, Supported } public enum AutoLowLatencyMode { Unsupported, Supported }
    public enum FAPA_Start { Unsupported, Supported } public enum DSCNative420 { Unsupported, Supported } public enum DSCAllBpp { Unsupported, Supported }
    public enum DSC16Bpc { Unsupported, Supported } public enum DSC12Bpc { Unsupported, Supported }
    public enum DSC10Bpc { Unsupported, Supported } public enum DSC1p2 { Unsupported, Supported }

    /// <summary>HF-VSDB: version (4), Max_TMDS_Character_Rate (5), flags (6), FRL and 4:2:0 deep colour (7),
    /// VRR/ALLM flags (8), VRR range (9-10), DSC (11-13).</summary>
    public interface ICEAHdmiForumVSDB : ICEADataBlockBase
    {
        string IEEERegID => this.Hex24(1);
        int Version => this.B(4);
        /// <summary>MHz (byte 5 in units of 5 MHz).</summary>
        int MaxTMDSCharacterRate => this.B(5) * 5;
        SCDCPresent SCDC => (SCDCPresent)(this.B(6) >> 7 & 1);
        RRCapable RRCapable => (RRCapable)(this.B(6) >> 6 & 1);
        CCBPCI CBBPCI => (CCBPCI)(this.B(6) >> 4 & 1);
        LTE340McscScramble LTE340McscScramble => (LTE340McscScramble)(this.B(6) >> 3 & 1);
        IndependentView IndependentView => (IndependentView)(this.B(6) >> 2 & 1);
        DualView DualView => (DualView)(this.B(6) >> 1 & 1);
        OSDDisparity3D OSDDisparity3D => (OSDDisparity3D)(this.B(6) & 1);
        /// <summary>Max_FRL_Rate in place (byte 7 bits 7-4, the low bits cleared).</summary>
        int Max_FRL_Rate => this.B(7) & 0xF0;
        DC48Bit420 DC48Bit420 => (DC48Bit420)(this.B(7) >> 2 & 1);
        DC36Bit420 DC36Bit420 => (DC36Bit420)(this.B(7) >> 1 & 1);
        DC30Bit420 DC30Bit420 => (DC30Bit420)(this.B(7) & 1);
        MDelta MDelta => (MDelta)(this.B(8) >> 5 & 1);
        CinemaVRR CinemaVRR => (CinemaVRR)(this.B(8) >> 4 & 1);
        CNMVRR CNMVRR => (CNMVRR)(this.B(8) >> 3 & 1);
        FastVActive FastVActive => (FastVActive)(this.B(8) >> 2 & 1);
        AutoLowLatencyMode ALLM => (AutoLowLatencyMode)(this.B(8) >> 1 & 1);
        FAPA_Start FAPA_Start => (FAPA_Start)(this.B(8) & 1);
        int VRRMin => this.B(9) & 0x3F;
        int VRRMax => (this.B(9) >> 6) << 8 | this.B(10);
        DSC1p2 DSC1p2 => (DSC1p2)(this.B(11) >> 7 & 1);
        DSCNative420 DSCNative420 => (DSCNative420)(this.B(11) >> 6 & 1);
        DSCAllBpp DSCAllBpp => (DSCAllBpp)(this.B(11) >> 3 & 1);
        DSC16Bpc DSC16Bpc => (DSC16Bpc)(this.B(11) >> 2 & 1);
        DSC12Bpc DSC12Bpc => (DSC12Bpc)(this.B(11) >> 1 & 1);
        DSC10Bpc DSC10Bpc => (DSC10Bpc)(this.B(11) & 1);
        /// <summary>DSC_Max_FRL_Rate in place (byte 12 bits 7-4, the low bits cleared).</summary>
        int DSC_Max_FRL_Rate => this.B(12) & 0xF0;
        /// <summary>DSC_MaxSlices code (byte 12 bits 3-0).</summary>
        int DSCMaxSlices => this.B(12) & 0xF;
        /// <summary>DSC_TotalChunkKBytes (byte 13 bits 5-0).</summary>
        int DSCTotalChunkBytes => this.B(13) & 0x3F;
    }

    // ---------------- InfoFrame data block (extended tag 32) ----------------
    public interface IInfoFrameDataBlock : ICEADataBlockBase
    {
        /// <summary>Byte 2 bits 7-5: the number of header bytes after byte 3.</summary>
        int InfoFrameProcessingDescHeaderLength => this.B(2) >> 5;
        int SupportedVSIFs => this.B(3);

        /// <summary>Short InfoFrame descriptors: payload length (bits 7-5) and type (bits 4-0), then a vendor OUI for type 1.</summary>
        IList<IShortInfoFrameDescriptorLib> ShortInfoFrameDescriptors
        {
            get
            {
                var data = this.Data();
                var result = new List<IShortInfoFrameDescriptorLib>();
                for (int i = 2 + InfoFrameProcessingDescHeaderLength; i < data.Count;)
                {
                    var d = new ShortInfoFrameDescriptor { FrameType = data[i] & 0x1F, PayloadLength = data[i] >> 5 };
                    int payloadAt = i + 1;
                    if (d.FrameType == 1)
                    {
                        d.IEEERegistrationID = data.Skip(i + 1).Take(3).Select((v, k) => v << 8 * k).Sum();
                        payloadAt += 3;
                    }
                    d.Payload = data.Skip(payloadAt).Take(d.PayloadLength).Select(v => (byte)v).ToList();
                    result.Add(d);
                    i = payloadAt + d.PayloadLength;
                }
                return result;
            }
        }
    }

    public interface IShortInfoFrameDescriptorLib
    {
        /// <summary>InfoFrame type code (1 vendor-specific, 2 AVI, 3 SPD, 4 audio, ...).</summary>
        int FrameType { get; }
        int PayloadLength { get; }
        int IEEERegistrationID { get; }
        IList<byte> Payload { get; }
    }

    internal class ShortInfoFrameDescriptor : IShortInfoFrameDescriptorLib
    {
        public int FrameType { get; set; }
        public int PayloadLength { get; set; }
        public int IEEERegistrationID { get; set; }
        public IList<byte> Payload { get; set; }
    }
}
