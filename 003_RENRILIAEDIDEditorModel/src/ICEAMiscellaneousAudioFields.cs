/*
 * Audio data block contract that keeps its contents as a raw integer payload list.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAMiscellaneousAudioFields : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
