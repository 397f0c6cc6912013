/*
 * VESA video timing block extension contract that keeps its contents as a raw integer payload.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVesaVideoTimingBlockExtension : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
