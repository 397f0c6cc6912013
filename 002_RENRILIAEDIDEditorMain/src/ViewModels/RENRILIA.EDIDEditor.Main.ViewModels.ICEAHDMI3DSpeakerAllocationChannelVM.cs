/*
 * A settable label and description pair for one channel of a 3D speaker allocation.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAHDMI3DSpeakerAllocationChannelVM : IViewModel
    {
        string ChannelLabel { get; set; }
        string ChannelDescription { get;  set; }
    }
}
