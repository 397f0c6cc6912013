/*
 * Drives AudioTabVM the way the UI does: it adds a DTS preset, removes the LPCM descriptor and
 * applies the change. Then EDIDFileOperations.ApplyChanges rebuilds the DTO and the test checks
 * the rewritten audio data block.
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
    public class AudioTabVMTests
    {
        [Fact]
        public void AddPresetRemoveDescriptorApply_WritesTheAudioDataBlock()
        {
            // The tab service goes into the shared ServiceContainer before the tab view model is
            // built.
            ServiceContainer.Instance.AddService<ICurrentTabService>(new CurrentTabVM());
            var operations = new EDIDFileOperations();
            var dto = operations.OpenEDIDBuffer(TestEdid.WithCea());
            int applied = 0;
            // The first callback counts how often the tab applies its changes.
            var audioTab = new AudioTabVM(dto.SummaryInformation.DetailedVideoFormat, dto, () => applied++, () => { });
            Assert.Equal(new[] { "LPCM", "Dolby Digital" }, audioTab.ShortAudioDescriptors.Select(x => x.AudioFormat));

            audioTab.SelectedAudioPreset = audioTab.SupportedAudioPresets.First(x => x.AudioFormat == "DTS");
            audioTab.AddPreset(null);
            audioTab.SelectedShortAudioDescriptor = audioTab.ShortAudioDescriptors[0];
            audioTab.RemoveSelectedPresetHandler(null);
            Assert.True(audioTab.IsDirty);
            audioTab.ApplyChanges(null);

            Assert.Equal(1, applied);
            var audioDataBlock = operations.ApplyChanges(dto).CEABlock.DataBlocks.OfType<ICEAAudioDataBlock>().Single();
            // Two descriptors of 3 bytes each give a payload of 6 bytes; the kept AC-3 entry
            // (format 2) comes before the added DTS entry (format 7).
            Assert.Equal(6, audioDataBlock.PayloadLength);
            Assert.Equal(new[] { 2, 7 }, audioDataBlock.ShortAudioDescriptors.Values.Select(x => x.AudioFormat));
        }
    }
}
