/*
 * VESA device display data block contract that keeps its contents as a raw integer payload.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVesaDeviceDisplayDataBlock : ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
