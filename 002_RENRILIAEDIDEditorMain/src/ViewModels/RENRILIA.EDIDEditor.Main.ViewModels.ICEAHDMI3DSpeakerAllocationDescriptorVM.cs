/*
 * Groups an allocation type string with the list of channel view models that make up one 3D
 * speaker allocation.
 */
using System.Collections.Generic;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAHDMI3DSpeakerAllocationDescriptorVM : IViewModel
    {
        string AllocationType { get; }
        IList<ICEAHDMI3DSpeakerAllocationChannelVM> SpeakerAllocations { get; }

    }
}
