/*
 * Contract for an HDMI audio data block: the maximum stream count, a non-mixed support flag, short
 * audio descriptors keyed by integer and a settable 3D speaker allocation descriptor.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMIAudioDataBlock : ICEADataBlock
    {
        #region Properties

        int MaxStreamCount { get; set; }
        Supported NonMixed { get; set; }
        IDictionary<int, ICEAShortAudioDescriptor> ShortAudioDescriptors { get; }

        ICEAHDMI3DSpeakerAllocationDescriptor HDMI3DSpeakerAllocationDescriptor { get; set; }
        #endregion
    }
}
