// Stand-in for the maker's EDID library (Lanterex.EDIDLib): CTA-861 (CEA) extension blocks,
// their header, detailed timings and data blocks, decoded from the public CTA-861 and HDMI byte layouts.
using System.Collections.Generic;
using System.Linq;

namespace Lanterex.EDIDLib
{
    public interface ICEA861EBlock { ICEA861ESegments Segments { get; } }

    public interface ICEA861ESegments
    {
        ICEA861Header CEAHeader { get; }
        ICEA861DisplaySupport CEADisplaySupport { get; }
        IEDIDDetailedTimingDescriptor[] EDIDDetailedTimingDescriptors { get; }
        ICEAVideoDataBlock[] CEAVideoDataBlock { get; }
        ICEAAudioDataBlock[] CEAAudioDataBlock { get; }
        ICEASpeakerAllocationDataBlock[] CEASpeakerAllocationDataBlock { get; }
        ICEAVesaDTCDataBlock[] CEAVesaDTCDataBlock { get; }
        ICEAVendorSpecificDataBlock[] CEAVendorSpecificDataBlock { get; }
        ICEAHdmiVSDB[] CEAHdmiVSDB { get; }
        ICEAHdmiLatencyVSDB[] CEAHdmiLatencyVSDB { get; }
        ICEAHdmiForumVSDB[] CEAHdmiForumVSDB { get; }
        ICEAColorimetryDataBlock[] CEAColorimetryDataBlock { get; }
        ICEAVideoCapabilityDataBlock[] CEAVideoCapabilityDataBlock { get; }
        ICEAVesaDeviceDisplayDataBlock[] CEAVesaDeviceDisplayDataBlock { get; }
        ICEAVesaVideoTimingBlockExtension[] CEAVesaVideoTimingBlockExtension { get; }
        ICEAMiscellaneousAudioFields[] CEAMiscellaneousAudioFields { get; }
        IHDMIVideoDataBlock[] HDMIVideoDataBlock { get; }
        ICEAHdmiAudioDataBlock[] CEAHdmiAudioDataBlock { get; }
        ICEAHDRMetadataBlock[] CEAHDRMetadataBlock { get; }
        IHDRDynamicMetaDataBlock[] HDRDynamicMetaDataBlock { get; }
        IVideoFormatPreferenceDataBlock[] VideoFormatPreferenceDataBlock { get; }
        ICEAYCbCr420VideoDataBlock[] CEAYCbCr420VideoDataBlock { get; }
        ICEAYCbCr420CapabilityMapDataBlock[] CEAYCbCr420CapabilityMapDataBlock { get; }
        IRoomConfigurationDataBlock[] RoomConfigurationDataBlock { get; }
        ISpeakerLocationDataBlock[] SpeakerLocationDataBlock { get; }
        IInfoFrameDataBlock[] InfoFrameDataBlock { get; }
        ICEAVendorSpecificVideoBlock[] CEAVendorSpecificVideoBlock { get; }
        ICEAVendorSpecificAudioBlock[] CEAVendorSpecificAudioBlock { get; }
        ICEAExtendedDataBlock[] CEAExtendedDataBlock { get; }
    }

    /// <summary>One CTA-861 extension: header (bytes 0-3), data block collection (4 to d-1), detailed timings (d on).
    /// Each kind of data block lands in one array (null where the block has none of that kind).</summary>
    internal class CEA861EBlock : ICEA861EBlock, ICEA861ESegments
    {
        private class Header : Cell, ICEA861Header, ICEA861DisplaySupport { public Header(byte[] b, int at) : base(b, at, 4) { } }
        private class Dtd : Cell, IEDIDDetailedTimingDescriptor { public Dtd(byte[] b, int at) : base(b, at, 18) { } }

        private readonly List<CEADataBlock> _all = new List<CEADataBlock>();

        public CEA861EBlock(byte[] b, int start)
        {
            var header = new Header(b, start);
            CEAHeader = header;
            CEADisplaySupport = header;
            int dtdStart = b[start + 2];
            int end = dtdStart >= 4 ? start + dtdStart : start + 4;
            for (int at = start + 4; at < end && at < start + 127;)
            {
                int length = b[at] & 0x1F;
                _all.Add(CEADataBlock.Create(b, at, length + 1));
                at += length + 1;
            }
            var dtds = new List<IEDIDDetailedTimingDescriptor>();
            for (int at = end; dtdStart >= 4 && at + 18 <= start + 127 && (b[at] != 0 || b[at + 1] != 0); at += 18)
                dtds.Add(new Dtd(b, at));
            EDIDDetailedTimingDescriptors = dtds.ToArray();
        }

        // An HDMI VSDB with latency fields is listed as ICEAHdmiLatencyVSDB only.
        private T[] Of<T>()
        {
            var list = _all.OfType<T>().Where(x => typeof(T) != typeof(ICEAHdmiVSDB) || !(x is ICEAHdmiLatencyVSDB)).ToArray();
            return list.Length > 0 ? list : null;
        }

        public ICEA861ESegments Segments => this;
        public ICEA861Header CEAHeader { get; }
        public ICEA861DisplaySupport CEADisplaySupport { get; }
        public IEDIDDetailedTimingDescriptor[] EDIDDetailedTimingDescriptors { get; }
        public ICEAVideoDataBlock[] CEAVideoDataBlock => Of<ICEAVideoDataBlock>();
        public ICEAAudioDataBlock[] CEAAudioDataBlock => Of<ICEAAudioDataBlock>();
        public ICEASpeakerAllocationDataBlock[] CEASpeakerAllocationDataBlock => Of<ICEASpeakerAllocationDataBlock>();
        public ICEAVesaDTCDataBlock[] CEAVesaDTCDataBlock => Of<ICEAVesaDTCDataBlock>();
        public ICEAVendorSpecificDataBlock[] CEAVendorSpecificDataBlock => Of<ICEAVendorSpecificDataBlock>();
        public ICEAHdmiVSDB[] CEAHdmiVSDB => Of<ICEAHdmiVSDB>();
        public ICEAHdmiLatencyVSDB[] CEAHdmiLatencyVSDB => Of<ICEAHdmiLatencyVSDB>();
        public ICEAHdmiForumVSDB[] CEAHdmiForumVSDB => Of<ICEAHdmiForumVSDB>();
        public ICEAColorimetryDataBlock[] CEAColorimetryDataBlock => Of<ICEAColorimetryDataBlock>();
        public ICEAVideoCapabilityDataBlock[] CEAVideoCapabilityDataBlock => Of<ICEAVideoCapabilityDataBlock>();
        public ICEAVesaDeviceDisplayDataBlock[] CEAVesaDeviceDisplayDataBlock => Of<ICEAVesaDeviceDisplayDataBlock>();
        public ICEAVesaVideoTimingBlockExtension[] CEAVesaVideoTimingBlockExtension => Of<ICEAVesaVideoTimingBlockExtension>();
        public ICEAMiscellaneousAudioFields[] CEAMiscellaneousAudioFields => Of<ICEAMiscellaneousAudioFields>();
        public IHDMIVideoDataBlock[] HDMIVideoDataBlock => Of<IHDMIVideoDataBlock>();
        public ICEAHdmiAudioDataBlock[] CEAHdmiAudioDataBlock => Of<ICEAHdmiAudioDataBlock>();
        public ICEAHDRMetadataBlock[] CEAHDRMetadataBlock => Of<ICEAHDRMetadataBlock>();
        public IHDRDynamicMetaDataBlock[] HDRDynamicMetaDataBlock => Of<IHDRDynamicMetaDataBlock>();
        public IVideoFormatPreferenceDataBlock[] VideoFormatPreferenceDataBlock => Of<IVideoFormatPreferenceDataBlock>();
        public ICEAYCbCr420VideoDataBlock[] CEAYCbCr420VideoDataBlock => Of<ICEAYCbCr420VideoDataBlock>();
        public ICEAYCbCr420CapabilityMapDataBlock[] CEAYCbCr420CapabilityMapDataBlock => Of<ICEAYCbCr420CapabilityMapDataBlock>();
        public IRoomConfigurationDataBlock[] RoomConfigurationDataBlock => Of<IRoomConfigurationDataBlock>();
        public ISpeakerLocationDataBlock[] SpeakerLocationDataBlock => Of<ISpeakerLocationDataBlock>();
        public IInfoFrameDataBlock[] InfoFrameDataBlock => Of<IInfoFrameDataBlock>();
        public ICEAVendorSpecificVideoBlock[] CEAVendorSpecificVideoBlock => Of<ICEAVendorSpecificVideoBlock>();
        public ICEAVendorSpecificAudioBlock[] CEAVendorSpecificAudioBlock => Of<ICEAVendorSpecificAudioBlock>();
        public ICEAExtendedDataBlock[] CEAExtendedDataBlock => Of<ICEAExtendedDataBlock>();
    }

    public interface ICEA861Header : IEDIDCell
    {
        ExtTag ExtensionTag => (ExtTag)this.B(0);
        int ExtensionRevision => this.B(1);
        int DTDsStartingOffset => this.B(2);
    }

    public enum Underscan { NotSupported, SupportedField }
    public enum BasicAudio { NotSupported, SupportedField }
    public enum YCbCr444 { NotSupported, SupportedField, Supported = SupportedField }
    public enum YCbCr422 { NotSupported, SupportedField, Supported = SupportedField }

    public interface ICEA861DisplaySupport : IEDIDCell
    {
        Underscan Underscan => (Underscan)(this.B(3) >> 7 & 1);
        BasicAudio BasicAudio => (BasicAudio)(this.B(3) >> 6 & 1);
        YCbCr444 YCbCr444 => (YCbCr444)(this.B(3) >> 5 & 1);
        YCbCr422 YCbCr422 => (YCbCr422)(this.B(3) >> 4 & 1);
        int TotalNativeFormats => this.B(3) & 0xF;
    }

    // ---------------- data block collection ----------------
    public enum CEADataBlockTagCode { Reserved, Audio, Video, VendorSpecific, SpeakerAllocation, VesaDTC, Reserved6, Extended }
    public enum ExtendedTagCode
    {
        VideoCapability = 0, VendorSpecificVideo = 1, VesaDisplayDevice = 2, VesaVideoTimingBlockExtension = 3, HDMIVideo = 4,
        Colorimetry = 5, HDRStaticMetadata = 6, HDRDynamicMetadata = 7, VideoFormatPreference = 13, YCbCr420Video = 14,
        YCbCr420CapabilityMap = 15, MiscellaneousAudioFields = 16, VendorSpecificAudio = 17, HDMIAudio = 18,
        RoomConfiguration = 19, SpeakerLocation = 20, InfoFrame = 32
    }
    public enum CEADataBlockType { VendorSpecificTag = 3 }
    public enum EDIDDataBlockTags { VendorSpecificTag = 3, ExtendedTag = 7 }
    public enum ExtendedCEADataBlockTags { YCbCr420VideoDataBlock = 14 }

    public interface ICEADataBlockBase : IEDIDCell
    {
        CEADataBlockTagCode CEADataBlockTagCode => (CEADataBlockTagCode)(this.B(0) >> 5);
        ExtendedTagCode ExtendedTagCode => CEADataBlockTagCode == CEADataBlockTagCode.Extended ? (ExtendedTagCode)this.B(1) : 0;
        /// <summary>Bits 4-0 of the header byte (an extended tag counts in it).</summary>
        int PayloadLength => this.B(0) & 0x1F;
    }

    internal class CEADataBlock : Cell, ICEADataBlockBase
    {
        private class Video : CEADataBlock, ICEAVideoDataBlock { public Video(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Audio : CEADataBlock, ICEAAudioDataBlock { public Audio(byte[] b, int at, int n) : base(b, at, n) { } }
        private class SpeakerAllocation : CEADataBlock, ICEASpeakerAllocationDataBlock { public SpeakerAllocation(byte[] b, int at, int n) : base(b, at, n) { } }
        private class VesaDTC : CEADataBlock, ICEAVesaDTCDataBlock { public VesaDTC(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Vsdb : CEADataBlock, ICEAVendorSpecificDataBlock { public Vsdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdmiVsdb : CEADataBlock, ICEAHdmiVSDB { public HdmiVsdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdmiLatencyVsdb : CEADataBlock, ICEAHdmiLatencyVSDB { public HdmiLatencyVsdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdmiForumVsdb : CEADataBlock, ICEAHdmiForumVSDB { public HdmiForumVsdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Colorimetry : CEADataBlock, ICEAColorimetryDataBlock { public Colorimetry(byte[] b, int at, int n) : base(b, at, n) { } }
        private class VideoCapability : CEADataBlock, ICEAVideoCapabilityDataBlock { public VideoCapability(byte[] b, int at, int n) : base(b, at, n) { } }
        private class VesaDisplayDevice : CEADataBlock, ICEAVesaDeviceDisplayDataBlock { public VesaDisplayDevice(byte[] b, int at, int n) : base(b, at, n) { } }
        private class VesaVtb : CEADataBlock, ICEAVesaVideoTimingBlockExtension { public VesaVtb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class MiscAudio : CEADataBlock, ICEAMiscellaneousAudioFields { public MiscAudio(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdmiVideo : CEADataBlock, IHDMIVideoDataBlock { public HdmiVideo(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdmiAudio : CEADataBlock, ICEAHdmiAudioDataBlock { public HdmiAudio(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdrStatic : CEADataBlock, ICEAHDRMetadataBlock { public HdrStatic(byte[] b, int at, int n) : base(b, at, n) { } }
        private class HdrDynamic : CEADataBlock, IHDRDynamicMetaDataBlock { public HdrDynamic(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Vfpdb : CEADataBlock, IVideoFormatPreferenceDataBlock { public Vfpdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Y420Video : CEADataBlock, ICEAYCbCr420VideoDataBlock { public Y420Video(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Y420Map : CEADataBlock, ICEAYCbCr420CapabilityMapDataBlock { public Y420Map(byte[] b, int at, int n) : base(b, at, n) { } }
        private class RoomConfiguration : CEADataBlock, IRoomConfigurationDataBlock { public RoomConfiguration(byte[] b, int at, int n) : base(b, at, n) { } }
        private class SpeakerLocation : CEADataBlock, ISpeakerLocationDataBlock { public SpeakerLocation(byte[] b, int at, int n) : base(b, at, n) { } }
        private class InfoFrame : CEADataBlock, IInfoFrameDataBlock { public InfoFrame(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Vsvdb : CEADataBlock, ICEAVendorSpecificVideoBlock { public Vsvdb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Vsadb : CEADataBlock, ICEAVendorSpecificAudioBlock { public Vsadb(byte[] b, int at, int n) : base(b, at, n) { } }
        private class Extended : CEADataBlock, ICEAExtendedDataBlock { public Extended(byte[] b, int at, int n) : base(b, at, n) { } }

        protected CEADataBlock(byte[] b, int at, int length) : base(b, at, length) { }

        public static CEADataBlock Create(byte[] b, int at, int n)
        {
            int oui = at + 3 < b.Length ? b[at + 3] << 16 | b[at + 2] << 8 | b[at + 1] : 0;
            switch ((CEADataBlockTagCode)(b[at] >> 5))
            {
                case CEADataBlockTagCode.Audio: return new Audio(b, at, n);
                case CEADataBlockTagCode.Video: return new Video(b, at, n);
                case CEADataBlockTagCode.SpeakerAllocation: return new SpeakerAllocation(b, at, n);
                case CEADataBlockTagCode.VesaDTC: return new VesaDTC(b, at, n);
                case CEADataBlockTagCode.VendorSpecific:
                    if (oui == 0x000C03)
                        return n > 9 && (b[at + 8] & 0xC0) != 0 ? new HdmiLatencyVsdb(b, at, n) : new HdmiVsdb(b, at, n);
                    return oui == 0xC45DD8 ? new HdmiForumVsdb(b, at, n) : new Vsdb(b, at, n);
                case CEADataBlockTagCode.Extended:
                    switch ((ExtendedTagCode)(n > 1 ? b[at + 1] : 0xFF))
                    {
                        case ExtendedTagCode.VideoCapability: return new VideoCapability(b, at, n);
                        case ExtendedTagCode.VendorSpecificVideo: return new Vsvdb(b, at, n);
                        case ExtendedTagCode.VesaDisplayDevice: return new VesaDisplayDevice(b, at, n);
                        case ExtendedTagCode.VesaVideoTimingBlockExtension: return new VesaVtb(b, at, n);
                        case ExtendedTagCode.HDMIVideo: return new HdmiVideo(b, at, n);
                        case ExtendedTagCode.Colorimetry: return new Colorimetry(b, at, n);
                        case ExtendedTagCode.HDRStaticMetadata: return new HdrStatic(b, at, n);
                        case ExtendedTagCode.HDRDynamicMetadata: return new HdrDynamic(b, at, n);
                        case ExtendedTagCode.VideoFormatPreference: return new Vfpdb(b, at, n);
                        case ExtendedTagCode.YCbCr420Video: return new Y420Video(b, at, n);
                        case ExtendedTagCode.YCbCr420CapabilityMap: return new Y420Map(b, at, n);
                        case ExtendedTagCode.MiscellaneousAudioFields: return new MiscAudio(b, at, n);
                        case ExtendedTagCode.VendorSpecificAudio: return new Vsadb(b, at, n);
                        case ExtendedTagCode.HDMIAudio: return new HdmiAudio(b, at, n);
                        case ExtendedTagCode.RoomConfiguration: return new RoomConfiguration(b, at, n);
                        case ExtendedTagCode.SpeakerLocation: return new SpeakerLocation(b, at, n);
                        case ExtendedTagCode.InfoFrame: return new InfoFrame(b, at, n);
                    }
                    return new Extended(b, at, n);
                default:
                    return new Extended(b, at, n);
            }
        }

        /// <summary>The short audio descriptors of an audio data block, each as its format's interface.</summary>
        public IEnumerable<ICEAShortAudioDescriptor> AllSADs()
        {
            for (int at = 1; at + 3 <= Length; at += 3)
                yield return ShortAudioDescriptor.Create(Buffer, BeginAddress + at);
        }

        /// <summary>Data bytes after the header byte (and after the extended tag for tag 7), as ints.</summary>
        public IList<int> Payload(int skip = 0)
        {
            int from = (CEADataBlockTagCode)(this.B(0) >> 5) == CEADataBlockTagCode.Extended ? 2 : 1;
            return Enumerable.Range(from + skip, System.Math.Max(0, Length - from - skip)).Select(i => this.B(i)).ToList();
        }
    }

    internal static class DataBlockExtensions
    {
        public static IList<int> Data(this IEDIDCell cell, int skip = 0) => ((CEADataBlock)cell).Payload(skip);
    }

    // ---------------- video ----------------
    public interface ICEAShortVideoDescriptor
    {
        int Native { get; }
        int VideoIDCode { get; }
        string VideoDescription { get; }
        ISummaryTimings VideoDescriptionSummaryTimings { get; }
    }

    internal class ShortVideoDescriptor : ICEAShortVideoDescriptor
    {
        /// <summary>An SVD byte: 129-192 carry the native flag in bit 7 (VIC 1-64); other values are the VIC itself.</summary>
        public ShortVideoDescriptor(int code)
        {
            bool native = code >= 129 && code <= 192;
            VideoIDCode = native ? code & 0x7F : code;
            Native = native ? 1 : 0;
            VideoDescriptionSummaryTimings = VideoCodes.Timings(VideoIDCode);
            VideoDescription = VideoCodes.Describe(VideoDescriptionSummaryTimings);
        }

        public int Native { get; }
        public int VideoIDCode { get; }
        public string VideoDescription { get; }
        public ISummaryTimings VideoDescriptionSummaryTimings { get; }
    }

    public interface ICEAVideoDataBlock : ICEADataBlockBase
    {
        ICEAShortVideoDescriptor[] ShortVideoDescriptors => this.Data().Select(c => (ICEAShortVideoDescriptor)new ShortVideoDescriptor(c)).ToArray();
    }

    public interface ICEAYCbCr420VideoDataBlock : ICEADataBlockBase
    {
        ICEAShortVideoDescriptor[] ShortVideoDescriptors => this.Data().Select(c => (ICEAShortVideoDescriptor)new ShortVideoDescriptor(c)).ToArray();
    }

    public interface ICEAYCbCr420CapabilityMapDataBlock : ICEADataBlockBase
    {
        /// <summary>0-based positions (in the video data blocks' SVD order) whose bit is set.</summary>
        IList<int> ShortVideoDescriptorIndexes
        {
            get
            {
                var bytes = this.Data();
                return Enumerable.Range(0, bytes.Count * 8).Where(i => (bytes[i / 8] >> i % 8 & 1) == 1).ToList();
            }
        }
    }

    public interface IVideoFormatPreferenceDataBlock : ICEADataBlockBase { IList<int> ListOfSVR => this.Data(); }
    public interface ICEAVesaDTCDataBlock : ICEADataBlockBase { IList<int> Payload => this.Data(); }
    public interface ICEAVesaDeviceDisplayDataBlock : ICEADataBlockBase { IList<int> Payload => this.Data(); }
    public interface ICEAVesaVideoTimingBlockExtension : ICEADataBlockBase { IList<int> Payload => this.Data(); }
    public interface ICEAMiscellaneousAudioFields : ICEADataBlockBase { IList<int> Payload => this.Data(); }
    public interface IHDMIVideoDataBlock : ICEADataBlockBase { IList<byte> Payload => this.Data().Select(i => (byte)i).ToList(); }
    public interface ICEAExtendedDataBlock : ICEADataBlockBase { IList<int> Payload => this.Data(); }
    public interface ICEAVendorSpecificDataBlock : ICEADataBlockBase { string IEEERegID => this.Hex24(1); }
    public interface ICEAVendorSpecificVideoBlock : ICEADataBlockBase
    {
        string EEERegID24Bit => this.Hex24(2);
        IList<int> VendorSpecificPayload => this.Data(3);
    }
    public interface ICEAVendorSpecificAudioBlock : ICEADataBlockBase
    {
        string EEERegID24Bit => this.Hex24(2);
        IList<int> VendorSpecificPayload => this.Data(3);
    }

    // ---------------- colorimetry, video capability, HDR ----------------
    public enum xyYCC601 { NotSupported, Supported } public enum xyYCC709 { NotSupported, Supported } public enum sYCC601 { NotSupported, Supported }
    public enum Adobe_YCC601 { NotSupported, Supported } public enum Adobe_RGB { NotSupported, Supported } public enum BT2020cYCC { NotSupported, Supported }
    public enum BT2020YCC { NotSupported, Supported } public enum BT2020RGB { NotSupported, Supported }
    public enum MD0 { NotSupported, Supported } public enum MD1 { NotSupported, Supported } public enum MD2 { NotSupported, Supported } public enum MD3 { NotSupported, Supported }

    public interface ICEAColorimetryDataBlock : ICEADataBlockBase
    {
        xyYCC601 xyYCC601 => (xyYCC601)(this.B(2) & 1);
        xyYCC709 xyYCC709 => (xyYCC709)(this.B(2) >> 1 & 1);
        sYCC601 sYCC601 => (sYCC601)(this.B(2) >> 2 & 1);
        Adobe_YCC601 Adobe_YCC601 => (Adobe_YCC601)(this.B(2) >> 3 & 1);
        Adobe_RGB Adobe_RGB => (Adobe_RGB)(this.B(2) >> 4 & 1);
        BT2020cYCC BT2020cYCC => (BT2020cYCC)(this.B(2) >> 5 & 1);
        BT2020YCC BT2020YCC => (BT2020YCC)(this.B(2) >> 6 & 1);
        BT2020RGB BT2020RGB => (BT2020RGB)(this.B(2) >> 7 & 1);
        MD0 MD0 => (MD0)(this.B(3) & 1);
        MD1 MD1 => (MD1)(this.B(3) >> 1 & 1);
        MD2 MD2 => (MD2)(this.B(3) >> 2 & 1);
        MD3 MD3 => (MD3)(this.B(3) >> 3 & 1);
    }

    // Video capability byte 2: QY b7, QS b6, S_PT1-0 b5-4, S_IT1-0 b3-2, S_CE1-0 b1-0 (each enum is its bit).
    public enum QY { NoData, RGBDefaultIsYCC } public enum QS { NoData, Supported }
    public enum S_PT1 { NotSet, OverscannedDefault } public enum S_PT0 { NotSet, UnderscannedDefault } public enum S_IT1 { NotSet, OverscannedDefault }
    public enum S_IT0 { NotSet, UnderscannedDefault } public enum S_CE1 { NotSet, OverscannedDefault } public enum S_CE0 { NotSet, UnderscannedDefault }

    public interface ICEAVideoCapabilityDataBlock : ICEADataBlockBase
    {
        QY QY => (QY)(this.B(2) >> 7 & 1);
        QS QS => (QS)(this.B(2) >> 6 & 1);
        S_PT1 S_PT1 => (S_PT1)(this.B(2) >> 5 & 1);
        S_PT0 S_PT0 => (S_PT0)(this.B(2) >> 4 & 1);
        S_IT1 S_IT1 => (S_IT1)(this.B(2) >> 3 & 1);
        S_IT0 S_IT0 => (S_IT0)(this.B(2) >> 2 & 1);
        S_CE1 S_CE1 => (S_CE1)(this.B(2) >> 1 & 1);
        S_CE0 S_CE0 => (S_CE0)(this.B(2) & 1);
    }

    public enum Luminance { MaximumLuminance, MaximumFrameAverageLuminance, MinimumLuminance }
    public enum IsSupported { NotSupported, Supported, eIsSupported = Supported }

    public interface ICEAHDRMetadataBlock : ICEADataBlockBase
    {
        IsSupported ET0 => (IsSupported)(this.B(2) & 1);
        IsSupported ET1 => (IsSupported)(this.B(2) >> 1 & 1);
        IsSupported ET2 => (IsSupported)(this.B(2) >> 2 & 1);
        IsSupported ET3 => (IsSupported)(this.B(2) >> 3 & 1);
        IsSupported SM0 => (IsSupported)(this.B(3) & 1);

        /// <summary>cd/m2: max = 50*2^(CV/32), frame-average likewise, min = max*(CV/255)^2/100; only the bytes present.</summary>
        IDictionary<Luminance, double> LuminanceValues
        {
            get
            {
                var values = new Dictionary<Luminance, double>();
                double max = 50 * System.Math.Pow(2, this.B(4) / 32.0);
                if (PayloadLength >= 4) values[Luminance.MaximumLuminance] = max;
                if (PayloadLength >= 5) values[Luminance.MaximumFrameAverageLuminance] = 50 * System.Math.Pow(2, this.B(5) / 32.0);
                if (PayloadLength >= 6) values[Luminance.MinimumLuminance] = max * System.Math.Pow(this.B(6) / 255.0, 2) / 100;
                return values;
            }
        }
    }

    public interface IHDRDynamicMetaDataBlock : ICEADataBlockBase
    {
        IHDRDynamicMetaDataSegment[] HDRDynamicMetaDataBlockSegments
        {
            get
            {
                var data = this.Data();
                var result = new List<IHDRDynamicMetaDataSegment>();
                for (int i = 0; i + 2 < data.Count; i += data[i] + 1)
                    result.Add(new HDRDynamicMetaDataSegment(data.Skip(i).Take(data[i] + 1).ToList()));
                return result.ToArray();
            }
        }
    }

    public interface IHDRDynamicMetaDataSegment { int LengthOfHDRTypeSegment { get; } int Type { get; } int Flag { get; } IList<int> OptionalFields { get; } }

    /// <summary>Length n, metadata type (2 bytes, little-endian), support flags, optional fields.</summary>
    internal class HDRDynamicMetaDataSegment : IHDRDynamicMetaDataSegment
    {
        public HDRDynamicMetaDataSegment(IList<int> bytes)
        {
            LengthOfHDRTypeSegment = bytes[0];
            Type = bytes[1] | (bytes.Count > 2 ? bytes[2] : 0) << 8;
            Flag = bytes.Count > 3 ? bytes[3] : 0;
            OptionalFields = bytes.Skip(4).ToList();
        }

        public int LengthOfHDRTypeSegment { get; }
        public int Type { get; }
        public int Flag { get; }
        public IList<int> OptionalFields { get; }
    }
}
