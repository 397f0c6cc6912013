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
        [InlineData(false)]
        [InlineData(true)]
        public void ApplyChanges_Unchanged_GivesTheSameBytes(bool withCea)
        {
            byte[] bytes = withCea ? TestEdid.WithCea() : TestEdid.Base(0);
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
            var operations = new EDIDFileOperations();
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea());
            dto.VESABlock.Descriptors.OfType<IMonitorDescriptor>().Single().MonitorName = "GOOD";
            var good = operations.ApplyChanges(dto);
            dto.CEABlock.DataBlocks.OfType<ICEAHDMIVendorSpecificDataBlock>().Single().CECPhysicalAddress = "1.0.0.99";

            Assert.Throws<EDIDReadWriteException>(() => operations.ApplyChanges(dto));
            var recovered = operations.RecoverFromException("unused.bin");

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
