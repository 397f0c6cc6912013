/*
 * Contract for a CEA audio data block, exposing its short audio descriptors keyed by an integer.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAAudioDataBlock : ICEADataBlock
    {
        IDictionary<int, ICEAShortAudioDescriptor> ShortAudioDescriptors { get; }
    }
}
