/*
 * Broadcasts "DISCOVER ICRON" and accepts any reply that names a part number.
 */
using Lanterex.Communication.UDP.SIS.Instruction;

namespace Lanterex.Communication.UDP.SIS.Data
{
    public class IcronInstruction : CustomDiscoveryInstruction
    {
        public IcronInstruction() : base("DISCOVER ICRON") { }
    }
}
