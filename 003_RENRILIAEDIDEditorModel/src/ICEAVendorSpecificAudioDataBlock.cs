/*
 * Vendor-specific audio block contract with an IEEE ID and a raw integer payload.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVendorSpecificAudioDataBlock : ICEAVendorSpecificDataBlock, ICEADataBlock
    {
        IList<int> Payload { get; }
    }
}
