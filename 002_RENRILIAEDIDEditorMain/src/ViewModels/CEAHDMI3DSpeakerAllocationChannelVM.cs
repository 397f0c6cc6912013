/*
 * Holds one channel entry, a short label and a long description, for the HDMI 3D speaker
 * allocation list.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;


    internal class CEAHDMI3DSpeakerAllocationChannelVM : ViewModel, ICEAHDMI3DSpeakerAllocationChannelVM
    {
        public string ChannelDescription {  get; set; }

        public string ChannelLabel { get; set; }
    }
}
