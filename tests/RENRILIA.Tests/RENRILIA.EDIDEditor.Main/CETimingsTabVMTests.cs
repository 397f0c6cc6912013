/*
 * Drives CETimingsTabVM through adding and removing short video descriptors and applies the edits.
 * Then EDIDFileOperations.ApplyChanges rebuilds the DTO, and the test checks the video data block,
 * the YCbCr 4:2:0 capability map and the HDMI VSDB's HDMI VICs. Each test registers its own
 * CurrentTabVM in the shared ServiceContainer first.
 */
using System.Linq;
using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Tests.EDIDEditor.Facade;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Main
{
    public class CETimingsTabVMTests
    {
        [Fact]
        public void RemoveAndAddSVDs_Apply_WritesTheVideoBlockAndKeepsTheCapabilityMapOnItsSVD()
        {
            ServiceContainer.Instance.AddService<ICurrentTabService>(new CurrentTabVM());
            var operations = new EDIDFileOperations();
            // video: VIC 16 (native), 4, 31, 3; 4:2:0 capability map: the third SVD (VIC 31); HDMI VSDB
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea(new byte[] { 0x44, 0x90, 0x04, 0x1F, 0x03, 0xE2, 0x0F, 0x04, 0x68, 0x03, 0x0C, 0x00, 0x10, 0x00, 0x38, 0x2D, 0x01 }));
            var tab = new CETimingsTabVM(dto.SummaryInformation.DetailedVideoFormat, dto, () => { }, () => { });
            // Looks up the view model of the descriptor with a given VIC; First throws if the VIC
            // is not in the list.
            CEAShortVideoDescriptorVM Svd(int vic) => tab.EditableCETimings.ShortVideoDescriptors.First(x => x.VIC == vic);

            // Removing VIC 4, the second SVD, moves every later SVD one place forward.
            tab.SelectedPresetInSVDList = Svd(4);
            tab.RemoveSelectedPresetHandler(null);
            tab.SelectedCETimingPreset = tab.SupportedCEPresets.First(x => x.VideoIdentificationCode == 5);
            tab.IsNativeChecked = true;
            tab.AddPreset(null);
            // VIC 5 is removed again and added a second time; in the result it appears last and
            // not native.
            tab.SelectedPresetInSVDList = Svd(5);
            tab.RemoveSelectedPresetHandler(null);
            tab.SelectedCETimingPreset = tab.SupportedCEPresets.First(x => x.VideoIdentificationCode == 5);
            tab.AddPreset(null);
            Assert.True(tab.IsDirty);
            tab.ApplyChanges(null);

            var applied = operations.ApplyChanges(dto).CEABlock.DataBlocks;
            var svds = applied.OfType<ICEAVideoDataBlock>().Single().ShortVideoDescriptors;
            Assert.Equal(new[] { (16, 1), (31, 0), (3, 0), (5, 0) }, svds.Select(x => (x.VideoIdentificationCode, x.Native)));
            // The map pointed at VIC 31 as SVD index 2. After VIC 4 is removed, VIC 31 is at index
            // 1, so the map has to move with it to keep marking the same timing.
            Assert.Equal(new[] { 1 }, applied.OfType<ICEAYCbCr420CapabilityMapDataBlock>().Single().ShortVideoDescriptorIndexes);
        }

        [Fact]
        public void Add4k30Preset_Apply_PutsItsHdmiVICIntoAnHdmiVsdbWithoutHdmiVideo()
        {
            ServiceContainer.Instance.AddService<ICurrentTabService>(new CurrentTabVM());
            var operations = new EDIDFileOperations();
            // video: VIC 16 (native), 4, 31, 3; HDMI VSDB of 8 bytes without HDMI video
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea());
            // The tab is given HDMIv14, not the HDMIv13 that the file reports; the next line
            // throws if VIC 95 is not among the presets for that format.
            var tab = new CETimingsTabVM(DetailedVideoFormat.HDMIv14, dto, () => { }, () => { });

            tab.SelectedCETimingPreset = tab.SupportedCEPresets.First(x => x.VideoIdentificationCode == 95);
            tab.AddPreset(null);
            tab.ApplyChanges(null);

            var applied = operations.ApplyChanges(dto).CEABlock.DataBlocks;
            Assert.Equal(new[] { 16, 4, 31, 3, 95 }, applied.OfType<ICEAVideoDataBlock>().First().ShortVideoDescriptors.Select(x => x.VideoIdentificationCode));
            // VIC 95 stays in the video data block and also appears in the VSDB as HDMI VIC 1.
            Assert.Equal(new[] { 1 }, applied.OfType<ICEAHDMIVendorSpecificDataBlock>().Single().HDMIVideoDescriptors.Select(x => x.VideoIdentificationCode));
        }
    }
}
