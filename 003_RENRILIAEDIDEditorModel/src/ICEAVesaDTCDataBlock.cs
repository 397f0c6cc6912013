/*
 * VESA DTC data block contract that keeps its contents as a raw integer payload.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVesaDTCDataBlock : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
