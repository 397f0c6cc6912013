/*
 * Contract for an HDMI 3D speaker allocation descriptor: an allocation type plus a support map
 * keyed by SpeakerAllocationChannel3D.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMI3DSpeakerAllocationDescriptor
    {
        #region Properties

        int AllocationType { get; set; }
        IDictionary<SpeakerAllocationChannel3D, Supported> SpeakerAllocations { get; }

        #endregion
    }
}
