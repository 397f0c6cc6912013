/*
 * Drives EDIDFileOperations on byte buffers built by TestEdid: it opens a buffer or file into a
 * DTO, applies edits back into bytes, saves, recovers after a failed apply and converts between
 * DVI, HDMI and DisplayPort. ApplyChanges returns a new DTO with its EDIDBuffer, and, as the save
 * and recovery tests show, the same operations instance keeps that result. So SaveChanges and
 * RecoverFromException depend on the calls made before them on that instance. ChecksumsHold checks
 * every 128-byte block after edits and conversions.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Model;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Facade
{
    public class EDIDEditingTests
    {
        /// <summary>
        /// EDID blocks are 128 bytes and each must sum to 0 modulo 256; Length / 128 counts whole
        /// blocks only, so a 256-byte buffer checks blocks 0 and 1 and any partial tail is skipped.
        /// </summary>
        private static bool ChecksumsHold(byte[] bytes) =>
            Enumerable.Range(0, bytes.Length / 128).All(b => bytes.Skip(128 * b).Take(128).Sum(x => x) % 256 == 0);

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        // video + 4:2:0 map, colorimetry, video capability, HDR static, HF-VSDB with VRR and DSC, HDMI VSDB with latencies, HDMI audio,
        // room configuration, speaker location, InfoFrame, vendor video, HDR dynamic, VESA DTC
        [InlineData("45 90 04 1F 03 61 E2 0F 01 E3 05 C3 00 E2 00 5A E6 06 0D 01 78 5A 20 6D D8 5D C4 01 78 80 30 12 70 2C 8B 23 05 6A 03 0C 00 10 00 38 2D 81 15 0B " +
                    "EB 12 01 01 01 07 07 07 0F 00 00 10 EB 13 E5 0F 00 00 10 10 08 00 00 00 E8 14 20 00 61 01 10 20 30 E4 20 00 00 02 " +
                    "E6 01 46 D0 00 01 02 E5 07 03 01 00 01 A3 01 02 03")]
        // HDR static metadata: max luminance 110, max frame average 95, min 44 (codes a truncating re-encode turns one lower)
        [InlineData("E6 06 05 01 6E 5F 2C")]
        public void ApplyChanges_Unchanged_GivesTheSameBytes(string ceaBlocks)
        {
            // null gives TestEdid.Base(0) and an empty string passes null to WithCea; any other
            // string is split on spaces and each part is read as a hex byte before going to
            // WithCea.
            byte[] bytes = ceaBlocks == null ? TestEdid.Base(0)
                : TestEdid.WithCea(ceaBlocks.Length == 0 ? null : ceaBlocks.Split(' ').Select(h => System.Convert.ToByte(h, 16)).ToArray());
            var operations = new EDIDFileOperations();

            var applied = operations.ApplyChanges(operations.OpenEDIDBuffer(bytes));

            // Comparing the whole buffer catches any field that decodes and re-encodes to a
            // different value.
            Assert.Equal(bytes, applied.EDIDBuffer);
        }

        [Fact]
        public void ApplyChanges_Edits_AreInTheDTOAndBytes_AndSaveWritesThem()
        {
            var operations = new EDIDFileOperations();
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea());
            // Single() also requires the test EDID's base block to hold exactly one monitor
            // descriptor and one detailed timing descriptor.
            dto.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName = "EDITED";
            var dtd = dto.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            dtd.PixelClock = 119.0;
            (dtd.ActiveTime[Orientation.Horizontal], dtd.ActiveTime[Orientation.Vertical]) = (1680, 1050);
            (dtd.BlankingTime[Orientation.Horizontal], dtd.BlankingTime[Orientation.Vertical]) = (160, 30);
            var standard = dto.VESABlock.StandardTimings[0];
            (standard.ActivePixels[Orientation.Horizontal], standard.RefreshRate, standard.AspectRatio) = (1440, 75, AspectRatioOption.Option16x10);
            var video = dto.CEABlock.DataBlocks.OfType<CEAVideoDataBlock>().Single();
            video.ShortVideoDescriptors.Add(new CEAShortVideoDescriptor { VideoIdentificationCode = 97 });
            // The test raises the payload length itself, by one byte for the one new short video
            // descriptor, so the block's length matches its contents.
            video.PayloadLength++;
            dto.CEABlock.DataBlocks.OfType<CEAAudioDataBlock>().Single().ShortAudioDescriptors.Values.First().MaxChannels = 8;

            var applied = operations.ApplyChanges(dto);
            // CreateTempSubdirectory makes a new, uniquely named folder, so runs never write to
            // the same file.
            string path = Path.Combine(Directory.CreateTempSubdirectory("edid").FullName, "saved.bin");
            // SaveChanges takes only a path, so it writes what the last ApplyChanges on this
            // instance produced; the byte comparison below confirms this.
            operations.SaveChanges(path);
            // A fresh EDIDFileOperations reads the file, so nothing held by the first instance can
            // affect the result.
            var reopened = new EDIDFileOperations().OpenEDIDFile(path);

            Assert.Equal("EDITED", applied.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName);
            var appliedDtd = applied.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            Assert.Equal((119.0, 1680, 1050), (appliedDtd.PixelClock, appliedDtd.ActiveTime[Orientation.Horizontal], appliedDtd.ActiveTime[Orientation.Vertical]));
            Assert.Equal((1440, 900, 75, AspectRatioOption.Option16x10), (applied.VESABlock.StandardTimings[0].ActivePixels[Orientation.Horizontal],
                applied.VESABlock.StandardTimings[0].ActivePixels[Orientation.Vertical], applied.VESABlock.StandardTimings[0].RefreshRate, applied.VESABlock.StandardTimings[0].AspectRatio));
            // The four VICs already present keep their order, and the added 97 comes last.
            Assert.Equal(new[] { 16, 4, 31, 3, 97 }, applied.CEABlock.DataBlocks.OfType<CEAVideoDataBlock>().Single().ShortVideoDescriptors.Select(d => d.VideoIdentificationCode));
            Assert.Equal(8, applied.CEABlock.DataBlocks.OfType<CEAAudioDataBlock>().Single().ShortAudioDescriptors.Values.First().MaxChannels);
            // The detailed timing in the CEA block was not edited and keeps its width of 1280.
            Assert.Equal(1280, applied.CEABlock.DetailedTimingDescriptors.Single().ActiveTime[Orientation.Horizontal]);
            Assert.True(ChecksumsHold(applied.EDIDBuffer.ToArray()));
            Assert.Equal(applied.EDIDBuffer, File.ReadAllBytes(path));
            // Serialising as object uses each DTO's runtime type, so the JSON compares every
            // public property of the applied and the reopened result.
            Assert.Equal(JsonSerializer.Serialize<object>(applied), JsonSerializer.Serialize<object>(reopened));
        }

        [Fact]
        public void RecoverFromException_AfterAFailedApply_GivesTheLastGoodEDID()
        {
            byte[] bytes = TestEdid.WithCea();
            string path = Path.Combine(Directory.CreateTempSubdirectory("edid").FullName, "recover.bin");
            File.WriteAllBytes(path, bytes);
            var operations = new EDIDFileOperations();
            // A CEC physical address with a part of 99 makes ApplyChanges throw
            // EDIDReadWriteException; the helper changes the given DTO in place before it applies
            // it.
            void BreakAndApply(IEDIDContentDTO dto)
            {
                dto.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>().Single().CECPhysicalAddress = "1.0.0.99";
                Assert.Throws<EDIDReadWriteException>(() => operations.ApplyChanges(dto));
            }

            // This failure comes before any successful apply, so recovery reads the file, and the
            // asserts show it returns the file's bytes.
            BreakAndApply(operations.OpenEDIDFile(path));
            var fromFile = operations.RecoverFromException(path);
            fromFile.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName = "GOOD";
            var good = operations.ApplyChanges(fromFile);
            BreakAndApply(good);
            // After the successful apply with the name GOOD, recovery returns that applied EDID
            // rather than the file, which was never saved and still holds the original bytes.
            var recovered = operations.RecoverFromException(path);

            Assert.Equal(bytes, fromFile.EDIDBuffer);
            Assert.Equal(good.EDIDBuffer, recovered.EDIDBuffer);
            Assert.Equal("GOOD", recovered.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName);
        }

        [Fact]
        public void ConvertToDifferentVideoFormat_HdmiDviAndDisplayPort_CarryTheTargetFormat()
        {
            var operations = new EDIDFileOperations();
            var hdmi = operations.OpenEDIDBuffer(TestEdid.WithCea());

            // Converting to single-link DVI drops the extension: the buffer is 128 bytes, the
            // extension count is 0 and there is no CEA block.
            var dvi = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.SingleLinkDVI, hdmi);
            Assert.Equal(("DVI", DetailedVideoFormat.SingleLinkDVI, 128, 0), (dvi.SummaryInformation.VideoFormat, dvi.SummaryInformation.DetailedVideoFormat,
                dvi.EDIDBuffer.Count, dvi.VESABlock.ExtensionBlock));
            Assert.Null(dvi.CEABlock);

            // From a base block alone, HDMI 2.0 adds one extension holding both an HDMI and an
            // HDMI Forum vendor-specific data block.
            var hdmi20 = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.HDMIv20, operations.OpenEDIDBuffer(TestEdid.Base(0)));
            Assert.Equal(("HDMI", DetailedVideoFormat.HDMIv20, 1), (hdmi20.SummaryInformation.VideoFormat, hdmi20.SummaryInformation.DetailedVideoFormat, hdmi20.VESABlock.ExtensionBlock));
            Assert.Single(hdmi20.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>());
            Assert.Single(hdmi20.CEABlock.DataBlocks.OfType<ICEAHDMIForumVendorSpecificDataBlock>());

            var dp = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.DisplayPortVersion12, hdmi);
            // DisplayPort raises the EDID structure version to 1.4, sets the digital interface
            // field to DisplayPort, removes the HDMI vendor-specific block and leaves valid
            // checksums.
            Assert.Equal(("DisplayPort", DetailedVideoFormat.DisplayPortVersion12, new System.Version(1, 4)),
                (dp.SummaryInformation.VideoFormat, dp.SummaryInformation.DetailedVideoFormat, dp.VESABlock.VendorProductInformation.Version));
            Assert.Equal(DigitalVideoInterfaceStandard.DisplayPort, Assert.IsAssignableFrom<IEDIDv14DisplayParameters>(dp.VESABlock.DisplayParameters).DigitalVideoInterfaceStandard);
            Assert.Empty(dp.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>());
            Assert.True(ChecksumsHold(dp.EDIDBuffer.ToArray()));

            // A null source throws EDIDReadWriteException rather than an argument exception.
            Assert.Throws<EDIDReadWriteException>(() => operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.HDMIv20, null));
        }

        [Fact]
        public void ConvertToDifferentVideoFormat_DisplayPort_KeepsItsVICsAndTheCapabilityMapOnItsSVD()
        {
            var operations = new EDIDFileOperations();
            // video: VIC 16, 118, 219
            var dp14 = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.DisplayPortVersion14,
                operations.OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x43, 0x10, 0x76, 0xDB })));
            // video: VIC 16, 200, 97; 4:2:0 capability map: the third SVD (VIC 97)
            var dp12 = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.DisplayPortVersion12,
                operations.OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x43, 0x10, 0xC8, 0x61, 0xE2, 0x0F, 0x04 })));

            // For DisplayPort 1.4, the VICs 16, 118 and 219 all stay, in their order.
            Assert.Equal(new[] { 16, 118, 219 }, dp14.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().Single().ShortVideoDescriptors.Select(d => d.VideoIdentificationCode));
            Assert.Equal(new[] { 16, 97 }, dp12.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().Single().ShortVideoDescriptors.Select(d => d.VideoIdentificationCode));
            // DisplayPort 1.2 drops VIC 200 but keeps 16 and 97; the 4:2:0 map pointed at the
            // third SVD, index 2 counting from 0, and now points at index 1, where VIC 97 has
            // moved.
            Assert.Equal(new[] { 1 }, dp12.CEABlock.DataBlocks.OfType<ICEAYCbCr420CapabilityMapDataBlock>().Single().ShortVideoDescriptorIndexes);
        }

        [Fact]
        public void ConvertToDifferentVideoFormat_HDMIv14_Adds4k30VICsToAnHdmiVsdbWithoutHdmiVideo()
        {
            var operations = new EDIDFileOperations();
            // video: VIC 16, 95 (4096x2160p24); HDMI VSDB of 8 bytes without HDMI video
            var source = operations.OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x42, 0x10, 0x5F, 0x68, 0x03, 0x0C, 0x00, 0x10, 0x00, 0x38, 0x2D, 0x01 }));

            var hdmi14 = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.HDMIv14, source);

            // The source VSDB lists no HDMI video; after the conversion it lists HDMI VIC 1 and
            // nothing else.
            Assert.Equal(new[] { 1 }, hdmi14.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>().Single().HDMIVideoDescriptors.Select(d => d.VideoIdentificationCode));
            // Reopening the converted bytes and applying them with no edits gives the same bytes,
            // so the grown VSDB is written in a form the parser reads back unchanged.
            Assert.Equal(hdmi14.EDIDBuffer, operations.ApplyChanges(operations.OpenEDIDBuffer(hdmi14.EDIDBuffer.ToArray())).EDIDBuffer);
        }
    }
}
