/*
 * Checks what EDIDFileOperations builds from EDID bytes that TestEdid generates and writes into a
 * temporary folder. It covers the base block's vendor data, timings, descriptors and summary, and
 * the CTA-861 data blocks when an extension follows. It also checks that opening a file and
 * opening the same bytes in memory give equal DTOs, and that empty, corrupt or missing files raise
 * EDIDReadWriteException.
 */
using System;
using System.IO;
using System.Linq;
using Lanterex.Windows.Resources.Properties;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Model;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Facade
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so every test gets its
    /// own fresh folder and deletes it again.
    /// </summary>
    public class EDIDFileOperationsTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("edid").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Returns the full path; writing an existing name again overwrites that file, which the
        /// error test does when it reuses broken.bin.
        /// </summary>
        private string Write(string name, byte[] bytes)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void OpenEDIDFile_BaseBlockOnly_FillsVendorTimingsDescriptorsAndSummary()
        {
            // Base(0) sets the extension count to zero, so only the 128-byte base block is there
            // to parse.
            var dto = new EDIDFileOperations().OpenEDIDFile(Write("plain.bin", TestEdid.Base(0)));

            var vendor = dto.VESABlock.VendorProductInformation;
            // The serial 0x89ABCDEF is expected as its unsigned decimal value, 2309737967, and the
            // product code 0x1A2B as four hex digits.
            Assert.Equal(("QXZ", "1A2B", "2309737967", 10, 2020, new Version(1, 3)),
                (vendor.ManufacturerID, vendor.ProductCode, vendor.SerialNumber, vendor.WeekOfManufacture, vendor.YearOfManufacture, vendor.Version));
            var dtd = dto.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            Assert.Equal((148.5, 1920, 1080, 280, 45), ((double)dtd.PixelClock, dtd.ActiveTime[Orientation.Horizontal], dtd.ActiveTime[Orientation.Vertical],
                dtd.BlankingTime[Orientation.Horizontal], dtd.BlankingTime[Orientation.Vertical]));
            // The vertical rate is derived, not stored: 148.5 MHz divided by (1920+280) ×
            // (1080+45) = 2,475,000 pixels per frame gives 60 Hz, checked to two decimal places.
            Assert.Equal(60, dtd.Frequency[Orientation.Vertical], 2);
            Assert.Equal("TESTVIEW 24", dto.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName);
            // Both lists are sorted first by length and then by text, so the check does not depend
            // on the order in which the parser returns the established timings.
            Assert.Equal(new[] { TimingsConstants.ET640x480At60Hz, TimingsConstants.ET800x600At60Hz, TimingsConstants.ET1024x768At60Hz },
                dto.VESABlock.EstablishedTimings.OrderBy(t => t.Length).ThenBy(t => t));
            Assert.Equal(new[] { (1280, 1024, 60, AspectRatioOption.Option5x4), (1920, 1080, 60, AspectRatioOption.Option16x9) },
                dto.VESABlock.StandardTimings.Select(t => (t.ActivePixels[Orientation.Horizontal], t.ActivePixels[Orientation.Vertical], t.RefreshRate, t.AspectRatio)));
            // A digital base block with no CTA-861 extension is summarised as DVI, single link.
            Assert.Equal("DVI", dto.SummaryInformation.VideoFormat);
            Assert.Equal(DetailedVideoFormat.SingleLinkDVI, dto.SummaryInformation.DetailedVideoFormat);
            Assert.Null(dto.CEABlock);
        }

        [Fact]
        public void OpenEDIDFile_WithCeaBlock_FillsDataBlocksAndSaysHDMI()
        {
            var dto = new EDIDFileOperations().OpenEDIDFile(Write("hdmi.bin", TestEdid.WithCea()));

            var blocks = dto.CEABlock.DataBlocks;
            var video = blocks.OfType<CEAVideoDataBlock>().Single();
            Assert.Equal(new[] { (16, 1), (4, 0), (31, 0), (3, 0) }, video.ShortVideoDescriptors.Select(d => (d.VideoIdentificationCode, d.Native)));
            // Index 2 is VIC 31, which resolves to 1920 × 1080 at 50 Hz.
            Assert.Equal((1920, 1080, 50.0), (video.ShortVideoDescriptors[2].Resolution.Horizontal, video.ShortVideoDescriptors[2].Resolution.Vertical,
                video.ShortVideoDescriptors[2].Resolution.Frequency));
            // Index 0 is expected to be the LPCM descriptor and index 1 the AC-3 one; the casts
            // below throw if either has another type.
            var sads = blocks.OfType<CEAAudioDataBlock>().Single().ShortAudioDescriptors.Values.ToList();
            var lpcm = (CEAShortAudioDescriptorLPCM)sads[0];
            Assert.Equal((1, 2, true, true, true), (lpcm.AudioFormat, lpcm.MaxChannels, lpcm.Is16BitSupported, lpcm.Is20BitSupported, lpcm.Is24BitSupported));
            Assert.True(lpcm.IsFrequencySupported(44.1) && !lpcm.IsFrequencySupported(96));
            var ac3 = (CEAShortAudioDescriptor2To8)sads[1];
            Assert.Equal((2, 6, 640), (ac3.AudioFormat, ac3.MaxChannels, ac3.MaximumBitrate));
            var speakers = blocks.OfType<CEASpeakerAllocationDataBlock>().Single();
            Assert.Equal(new[] { true, true, true, true, false, false }, new[] { SpeakerAllocationChannel.FLFR, SpeakerAllocationChannel.LFE,
                SpeakerAllocationChannel.FC, SpeakerAllocationChannel.RLRR, SpeakerAllocationChannel.RC, SpeakerAllocationChannel.FLWFRW }.Select(speakers.IsChannelSupported));
            var vsdb = blocks.OfType<ICEAHDMIVendorSpecificDataBlock>().Single();
            Assert.Equal(("1.0.0.0", 225, Supported.Yes, Supported.No), (vsdb.CECPhysicalAddress, vsdb.MaximumTMDSClock, vsdb.IsYUV444Supported, vsdb.IsDVIDualSupported));
            Assert.Equal(new[] { "8", "10", "12" }, vsdb.ColorBitDepth);
            Assert.Equal(new[] { ContentType.Graphics }, vsdb.SupportedContentTypes);
            // The extension's 720p DTD is listed under the CEA block, apart from the base block's
            // 1080p one.
            Assert.Equal(1280, dto.CEABlock.DetailedTimingDescriptors.Single().ActiveTime[Orientation.Horizontal]);
            Assert.Equal("HDMI", dto.SummaryInformation.VideoFormat);
            Assert.Equal(DetailedVideoFormat.HDMIv13, dto.SummaryInformation.DetailedVideoFormat);
        }

        [Fact]
        public void OpenEDIDBuffer_SameBytesAsFile_GivesSameDTO()
        {
            byte[] bytes = TestEdid.WithCea();
            var fromFile = new EDIDFileOperations().OpenEDIDFile(Write("same.bin", bytes));
            var fromBuffer = new EDIDFileOperations().OpenEDIDBuffer(bytes);

            // Serialize<object> writes the runtime type's public properties, so the two DTOs are
            // compared by their content as JSON text, not by reference.
            Assert.Equal(System.Text.Json.JsonSerializer.Serialize<object>(fromFile), System.Text.Json.JsonSerializer.Serialize<object>(fromBuffer));
            Assert.Equal(bytes, fromBuffer.EDIDBuffer);
        }

        [Fact]
        public void OpenEDIDFile_EmptyBrokenOrMissingFile_ThrowsEDIDReadWriteException()
        {
            var operations = new EDIDFileOperations();
            // Both corrupt inputs are written as broken.bin, so each expected message is a
            // resource text with "broken" filled in.
            string Message(string key) => string.Format(ResourceManagerService.Instance.GetResourceString(key), "broken");

            var empty = Assert.Throws<EDIDReadWriteException>(() => operations.OpenEDIDFile(Write("broken.bin", new byte[0])));
            Assert.Equal(Message("Fixed_NoDataErrorMessage"), empty.Message);
            byte[] bytes = TestEdid.Base(0);
            // Zeroing the second byte breaks the fixed 8-byte EDID header, and the checksum is not
            // recomputed.
            bytes[1] = 0x00;
            var invalid = Assert.Throws<EDIDReadWriteException>(() => operations.OpenEDIDFile(Write("broken.bin", bytes)));
            Assert.Equal(Message("Fixed_InvalidEDIDFile"), invalid.Message);
            // A path that was never written is also reported as EDIDReadWriteException; only the
            // exception type is checked.
            Assert.Throws<EDIDReadWriteException>(() => operations.OpenEDIDFile(Path.Combine(_folder, "missing.bin")));
        }
    }
}
