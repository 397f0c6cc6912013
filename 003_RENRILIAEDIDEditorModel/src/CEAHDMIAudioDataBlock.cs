/*
 * HDMI audio data block: stream count and non-mixed flags, a settable 3D speaker allocation
 * descriptor that stays null until assigned, and short audio descriptors in an integer-keyed
 * sorted dictionary created empty on first read.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEAHDMIAudioDataBlock : CEADataBlock, ICEAHDMIAudioDataBlock
    {
        private IDictionary<int, ICEAShortAudioDescriptor> _shortAudioDescriptors;

        public int MaxStreamCount { get; set; }
        public Supported NonMixed { get; set; }
        public IDictionary<int, ICEAShortAudioDescriptor> ShortAudioDescriptors => _shortAudioDescriptors ?? (_shortAudioDescriptors = new SortedDictionary<int, ICEAShortAudioDescriptor>());
        public ICEAHDMI3DSpeakerAllocationDescriptor HDMI3DSpeakerAllocationDescriptor { get; set; }
    }
}
