// Stand-in for the maker's EDID library (Lanterex.EDIDLib): the EDID object, its blocks and summary.
// Written from the callers in this project and the public EDID 1.3/1.4 and CTA-861 byte layouts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Lanterex.EDIDLib
{
    public enum EDIDSource { File, Device }
    public enum FileFormatType { Binary }

    public interface IEDID
    {
        EDIDSource EDIDSource { get; }
        string Filename { get; }
        int CountExtensionBlocks { get; }
        byte[] EDIDBinBuffer { get; }
        IEDIDBlocks Blocks { get; }
        IEDIDSummaryInfo SummaryInfo { get; }
        long ReadEDIDFile(string filePath);
        void CreateEDID(byte[] buffer);
        void SaveEDIDFileAs(string path, FileFormatType format);
        void RecomputeChecksum();
    }

    public class EDID : IEDID
    {
        /// <summary>An EDID with no data yet (EDIDBinBuffer is null until a file or buffer is read).</summary>
        public EDID(EDIDSource source)
        {
            EDIDSource = source;
        }

        public EDIDSource EDIDSource { get; }
        public string Filename { get; private set; }
        public byte[] EDIDBinBuffer { get; private set; }
        public IEDIDBlocks Blocks { get; private set; }
        public IEDIDSummaryInfo SummaryInfo { get; private set; }
        public int CountExtensionBlocks => EDIDBinBuffer?.Length >= 128 ? EDIDBinBuffer[126] : 0;

        /// <summary>Reads and parses a binary EDID file; returns the number of bytes read.</summary>
        public long ReadEDIDFile(string filePath)
        {
            byte[] data = File.ReadAllBytes(filePath);
            Filename = filePath;
            CreateEDID(data);
            return data.Length;
        }

        /// <summary>Parses the buffer (a copy of it is kept in EDIDBinBuffer).</summary>
        public void CreateEDID(byte[] buffer)
        {
            EDIDBinBuffer = (byte[])buffer.Clone();
            var blocks = new EDIDBlocks(EDIDBinBuffer);
            Blocks = blocks;
            SummaryInfo = new EDIDSummaryInfo(blocks);
        }

        public void SaveEDIDFileAs(string path, FileFormatType format)
        {
            File.WriteAllBytes(path, EDIDBinBuffer);
        }

        /// <summary>Sets the last byte of each 128-byte block so that the block sums to 0 modulo 256.</summary>
        public void RecomputeChecksum()
        {
            for (int start = 0; start + 128 <= EDIDBinBuffer.Length; start += 128)
            {
                int sum = 0;
                for (int i = start; i < start + 127; i++)
                    sum += EDIDBinBuffer[i];
                EDIDBinBuffer[start + 127] = (byte)((256 - sum % 256) % 256);
            }
        }
    }

    public interface IEDIDBlocks
    {
        IEDIDVesaBlock EDIDVesaBlock { get; }
        ICEA861EBlock[] CEA861Blocks { get; }
        EDIDExtensionBlock[] UnsupportedExtensionBlocks { get; }
    }

    internal class EDIDBlocks : IEDIDBlocks
    {
        public EDIDBlocks(byte[] buffer)
        {
            var cea = new List<ICEA861EBlock>();
            var other = new List<EDIDExtensionBlock>();
            if (buffer.Length >= 128)
            {
                EDIDVesaBlock = new VesaBlock(buffer);
                for (int start = 128; start + 128 <= buffer.Length; start += 128)
                {
                    if (buffer[start] == (int)ExtTag.CEA)
                        cea.Add(new CEA861EBlock(buffer, start));
                    else
                        other.Add(new EDIDExtensionBlock((ExtTag)buffer[start]));
                }
            }
            CEA861Blocks = cea.ToArray();
            UnsupportedExtensionBlocks = other.ToArray();
        }

        public IEDIDVesaBlock EDIDVesaBlock { get; }
        public ICEA861EBlock[] CEA861Blocks { get; }
        public EDIDExtensionBlock[] UnsupportedExtensionBlocks { get; }
    }

    public enum ExtTag { CEA = 0x02, VTB = 0x10, DI = 0x40, LS = 0x50, DPVL = 0x60, BlockMap = 0xF0, Manufacturer = 0xFF }

    public class EDIDExtensionBlock
    {
        public EDIDExtensionBlock(ExtTag tag)
        {
            ExtensionTag = tag;
        }

        public ExtTag ExtensionTag { get; }

        public static string ExtensionTagText(ExtTag tag)
        {
            switch (tag)
            {
                case ExtTag.CEA: return "CTA-861 Extension Block";
                case ExtTag.VTB: return "Video Timing Block Extension";
                case ExtTag.DI: return "Display Information Extension";
                case ExtTag.LS: return "Localized String Extension";
                case ExtTag.DPVL: return "Digital Packet Video Link Extension";
                case ExtTag.BlockMap: return "Extension Block Map";
                case ExtTag.Manufacturer: return "Manufacturer Extension";
                default: return "Unknown Extension (0x" + ((int)tag).ToString("X2") + ")";
            }
        }
    }

    // A digital (HDTV) summary format is the library's EDID_VIDEO_HDMI, an analog one its EDID_VIDEO_NONE.
    public enum eSummaryVideoFormat { VGA, DVI, HDMI, DisplayPort, Analog, Digital, SDI, EDID_VIDEO_HDMI = Digital, EDID_VIDEO_NONE = Analog }
    // The descriptions are the names EDID Manager shows ("None" is shown in the user's language).
    public enum eSummaryAudioFormat
    {
        [Description("None")] Unknown,
        [Description("None")] Unsupported,
        [Description("2Ch")] PCM,
        [Description("SPDIF")] IEC_60958_SPDIF,
        [Description("Multi")] NONPCM,
        [Description("None")] EDID_None = Unknown
    }

    public interface IEDIDSummaryInfo
    {
        eSummaryVideoFormat VideoFormat { get; }
        ISummaryAudioFormat AudioFormat { get; }
        ISummaryTimings Timings { get; }
    }

    public interface ISummaryAudioFormat { eSummaryAudioFormat AudioFormatType { get; } }

    internal class SummaryAudioFormat : ISummaryAudioFormat
    {
        public eSummaryAudioFormat AudioFormatType { get; set; }
        public override string ToString() =>
            ((DescriptionAttribute)Attribute.GetCustomAttribute(typeof(eSummaryAudioFormat).GetField(AudioFormatType.ToString()), typeof(DescriptionAttribute))).Description;
    }

    /// <summary>Classifies the EDID: analog is VGA; an HDMI VSDB (or an EDID 1.4 HDMI interface) is HDMI;
    /// an EDID 1.4 DisplayPort interface is DisplayPort; any other digital EDID is DVI.</summary>
    internal class EDIDSummaryInfo : IEDIDSummaryInfo
    {
        public EDIDSummaryInfo(EDIDBlocks blocks)
        {
            var segments = blocks.EDIDVesaBlock?.Segments;
            var cea = blocks.CEA861Blocks.Select(b => b.Segments).ToList();
            var digital = segments?.EDIDDisplayDigitalFeatures;
            if (segments == null || segments.EDIDDisplayAnalogFeatures != null)
                VideoFormat = eSummaryVideoFormat.VGA;
            else if (cea.Any(s => s.CEAHdmiVSDB != null || s.CEAHdmiLatencyVSDB != null)
                     || digital.DigitalVideoInterfaceStandardSupported == DigitalVideoInterfaceStandardSupported.HDMIa
                     || digital.DigitalVideoInterfaceStandardSupported == DigitalVideoInterfaceStandardSupported.HDMIb)
                VideoFormat = eSummaryVideoFormat.HDMI;
            else if (digital.DigitalVideoInterfaceStandardSupported == DigitalVideoInterfaceStandardSupported.DisplayPort)
                VideoFormat = eSummaryVideoFormat.DisplayPort;
            else
                VideoFormat = eSummaryVideoFormat.DVI;

            var audio = new SummaryAudioFormat { AudioFormatType = eSummaryAudioFormat.Unknown };
            var sads = cea.Where(s => s.CEAAudioDataBlock != null)
                .SelectMany(s => s.CEAAudioDataBlock).SelectMany(a => ((CEADataBlock)a).AllSADs()).ToList();
            if (sads.Any(d => d.AudioFormat != DescriptorAudioFormatCode.LPCM))
                audio.AudioFormatType = eSummaryAudioFormat.NONPCM;
            else if (sads.Any())
                audio.AudioFormatType = eSummaryAudioFormat.PCM;
            else if (cea.Any(s => s.CEADisplaySupport.BasicAudio == BasicAudio.SupportedField))
                audio.AudioFormatType = eSummaryAudioFormat.IEC_60958_SPDIF;
            AudioFormat = audio;

            var dtd = segments?.EDIDDetailedTimingDescriptors.FirstOrDefault();
            if (dtd != null)
                Timings = new SummaryTimings(dtd.HorizontalActive, dtd.InterlacedMode == InterlacedMode.InterlacedNormalDisplay ? dtd.VerticalActive * 2 : dtd.VerticalActive,
                    dtd.VerticalFrequency, dtd.InterlacedMode == InterlacedMode.InterlacedNormalDisplay, dtd.VerticalFrequency, "");
        }

        public eSummaryVideoFormat VideoFormat { get; }
        public ISummaryAudioFormat AudioFormat { get; }
        public ISummaryTimings Timings { get; }
    }

    public interface ISummaryTimings
    {
        int HorizontalResolution { get; }
        int VerticalResolution { get; }
        double VerticalFrequency { get; }
        bool IsInterlaced { get; }
        double MinVerticalFrequency { get; }
        string AspectRatio { get; }
    }

    internal class SummaryTimings : ISummaryTimings
    {
        public SummaryTimings(int h, int v, double freq, bool interlaced, double minFreq, string aspect)
        {
            HorizontalResolution = h;
            VerticalResolution = v;
            VerticalFrequency = freq;
            IsInterlaced = interlaced;
            MinVerticalFrequency = minFreq;
            AspectRatio = aspect;
        }

        public int HorizontalResolution { get; }
        public int VerticalResolution { get; }
        public double VerticalFrequency { get; }
        public bool IsInterlaced { get; }
        public double MinVerticalFrequency { get; }
        public string AspectRatio { get; }
    }

    /// <summary>A run of bytes in the EDID buffer; the interfaces decode their fields from it.</summary>
    public interface IEDIDCell
    {
        int BeginAddress { get; }
    }

    internal class Cell : IEDIDCell
    {
        public Cell(byte[] buffer, int begin, int length)
        {
            Buffer = buffer;
            BeginAddress = begin;
            Length = length;
        }

        public byte[] Buffer { get; }
        public int BeginAddress { get; }
        public int Length { get; }
    }

    internal static class CellBytes
    {
        /// <summary>Byte i of the cell (0 beyond the cell or the buffer).</summary>
        public static int B(this IEDIDCell cell, int i)
        {
            var c = (Cell)cell;
            int at = c.BeginAddress + i;
            return i < c.Length && at < c.Buffer.Length ? c.Buffer[at] : 0;
        }

        public static bool Bit(this IEDIDCell cell, int i, int bit) => (cell.B(i) >> bit & 1) == 1;

        public static void SetBit(this IEDIDCell cell, int i, int bit, bool on)
        {
            var c = (Cell)cell;
            c.Buffer[c.BeginAddress + i] = (byte)(on ? c.Buffer[c.BeginAddress + i] | 1 << bit : c.Buffer[c.BeginAddress + i] & ~(1 << bit));
        }

        public static int Len(this IEDIDCell cell) => ((Cell)cell).Length;

        public static byte[] Bytes(this IEDIDCell cell, int from, int count)
        {
            var result = new byte[Math.Max(0, count)];
            for (int i = 0; i < result.Length; i++)
                result[i] = (byte)cell.B(from + i);
            return result;
        }

        public static string Hex24(this IEDIDCell cell, int i) => "0x" + (cell.B(i + 2) << 16 | cell.B(i + 1) << 8 | cell.B(i)).ToString("X6");
    }
}
