/*
 * Audio data block whose short audio descriptors sit in a key-sorted dictionary, created empty on
 * first read so callers fill it directly.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEAAudioDataBlock : CEADataBlock, ICEAAudioDataBlock
    {
        private IDictionary<int, ICEAShortAudioDescriptor> _shortAudioDescriptors;
        public IDictionary<int, ICEAShortAudioDescriptor> ShortAudioDescriptors =>
            _shortAudioDescriptors ?? (_shortAudioDescriptors = new SortedDictionary<int, ICEAShortAudioDescriptor>());
    }
}
