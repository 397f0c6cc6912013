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
        public void ApplyChanges_Unchanged_GivesTheSameBytes(string ceaBlocks)
        {
            byte[] bytes = ceaBlocks == null ? TestEdid.Base(0)
                : TestEdid.WithCea(ceaBlocks.Length == 0 ? null : ceaBlocks.Split(' ').Select(h => System.Convert.ToByte(h, 16)).ToArray());
            var operations = new EDIDFileOperations();

            var applied = operations.ApplyChanges(operations.OpenEDIDBuffer(bytes));

            Assert.Equal(bytes, applied.EDIDBuffer);
        }

        [Fact]
        public void ApplyChanges_Edits_AreInTheDTOAndBytes_AndSaveWritesThem()
        {
            var operations = new EDIDFileOperations();
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea());
            dto.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName = "EDITED";
            var dtd = dto.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            dtd.PixelClock = 119.0;
            (dtd.ActiveTime[Orientation.Horizontal], dtd.ActiveTime[Orientation.Vertical]) = (1680, 1050);
            (dtd.BlankingTime[Orientation.Horizontal], dtd.BlankingTime[Orientation.Vertical]) = (160, 30);
            var standard = dto.VESABlock.StandardTimings[0];
            (standard.ActivePixels[Orientation.Horizontal], standard.RefreshRate, standard.AspectRatio) = (1440, 75, AspectRatioOption.Option16x10);
            var video = dto.CEABlock.DataBlocks.OfType<CEAVideoDataBlock>().Single();
            video.ShortVideoDescriptors.Add(new CEAShortVideoDescriptor { VideoIdentificationCode = 97 });
            video.PayloadLength++;
            dto.CEABlock.DataBlocks.OfType<CEAAudioDataBlock>().Single().ShortAudioDescriptors.Values.First().MaxChannels = 8;

            var applied = operations.ApplyChanges(dto);
            string path = Path.Combine(Directory.CreateTempSubdirectory("edid").FullName, "saved.bin");
            operations.SaveChanges(path);
            var reopened = new EDIDFileOperations().OpenEDIDFile(path);

            Assert.Equal("EDITED", applied.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName);
            var appliedDtd = applied.VESABlock.Descriptors.OfType<IDetailedTimingDescriptor>().Single();
            Assert.Equal((119.0, 1680, 1050), (appliedDtd.PixelClock, appliedDtd.ActiveTime[Orientation.Horizontal], appliedDtd.ActiveTime[Orientation.Vertical]));
            Assert.Equal((1440, 900, 75, AspectRatioOption.Option16x10), (applied.VESABlock.StandardTimings[0].ActivePixels[Orientation.Horizontal],
                applied.VESABlock.StandardTimings[0].ActivePixels[Orientation.Vertical], applied.VESABlock.StandardTimings[0].RefreshRate, applied.VESABlock.StandardTimings[0].AspectRatio));
            Assert.Equal(new[] { 16, 4, 31, 3, 97 }, applied.CEABlock.DataBlocks.OfType<CEAVideoDataBlock>().Single().ShortVideoDescriptors.Select(d => d.VideoIdentificationCode));
            Assert.Equal(8, applied.CEABlock.DataBlocks.OfType<CEAAudioDataBlock>().Single().ShortAudioDescriptors.Values.First().MaxChannels);
            Assert.Equal(1280, applied.CEABlock.DetailedTimingDescriptors.Single().ActiveTime[Orientation.Horizontal]);
            Assert.True(ChecksumsHold(applied.EDIDBuffer.ToArray()));
            Assert.Equal(applied.EDIDBuffer, File.ReadAllBytes(path));
            Assert.Equal(JsonSerializer.Serialize<object>(applied), JsonSerializer.Serialize<object>(reopened));
        }

        [Fact]
        public void RecoverFromException_AfterAFailedApply_GivesTheLastGoodEDID()
        {
            byte[] bytes = TestEdid.WithCea();
            string path = Path.Combine(Directory.CreateTempSubdirectory("edid").FullName, "recover.bin");
            File.WriteAllBytes(path, bytes);
            var operations = new EDIDFileOperations();
            void BreakAndApply(IEDIDContentDTO dto)
            {
                dto.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>().Single().CECPhysicalAddress = "1.0.0.99";
                Assert.Throws<EDIDReadWriteException>(() => operations.ApplyChanges(dto));
            }

            BreakAndApply(operations.OpenEDIDFile(path));
            var fromFile = operations.RecoverFromException(path);
            fromFile.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName = "GOOD";
            var good = operations.ApplyChanges(fromFile);
            BreakAndApply(good);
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

            var dvi = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.SingleLinkDVI, hdmi);
            Assert.Equal(("DVI", DetailedVideoFormat.SingleLinkDVI, 128, 0), (dvi.SummaryInformation.VideoFormat, dvi.SummaryInformation.DetailedVideoFormat,
                dvi.EDIDBuffer.Count, dvi.VESABlock.ExtensionBlock));
            Assert.Null(dvi.CEABlock);

            var hdmi20 = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.HDMIv20, operations.OpenEDIDBuffer(TestEdid.Base(0)));
            Assert.Equal(("HDMI", DetailedVideoFormat.HDMIv20, 1), (hdmi20.SummaryInformation.VideoFormat, hdmi20.SummaryInformation.DetailedVideoFormat, hdmi20.VESABlock.ExtensionBlock));
            Assert.Single(hdmi20.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>());
            Assert.Single(hdmi20.CEABlock.DataBlocks.OfType<ICEAHDMIForumVendorSpecificDataBlock>());

            var dp = operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.DisplayPortVersion12, hdmi);
            Assert.Equal(("DisplayPort", DetailedVideoFormat.DisplayPortVersion12, new System.Version(1, 4)),
                (dp.SummaryInformation.VideoFormat, dp.SummaryInformation.DetailedVideoFormat, dp.VESABlock.VendorProductInformation.Version));
            Assert.Equal(DigitalVideoInterfaceStandard.DisplayPort, Assert.IsAssignableFrom<IEDIDv14DisplayParameters>(dp.VESABlock.DisplayParameters).DigitalVideoInterfaceStandard);
            Assert.Empty(dp.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>());
            Assert.True(ChecksumsHold(dp.EDIDBuffer.ToArray()));

            Assert.Throws<EDIDReadWriteException>(() => operations.ConvertToDifferentVideoFormat(DetailedVideoFormat.HDMIv20, null));
        }
    }
}
