/*
 * Contract for a data block with a reserved tag, keeping its bytes as a raw integer payload.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAReservedDataBlock : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
