/*
 * Discovery client for the Default service: each broadcast sends the message built by the
 * configured discovery instruction's request, and each received command is handed to that same
 * instruction, whose answer becomes the result. A null configuration falls back to a
 * DefaultDiscoveryInstruction, so Instruction is non-null after construction.
 */
using Lanterex.Communication.UDP.SIS.Data;
using Lanterex.Communication.UDP.SIS.Instruction;
using Lanterex.Communication.UDP.SIS.Serial;

namespace Lanterex.Communication.UDP
{
    public class DefaultUdpClient : UdpClientBase
    {
        public CustomDiscoveryInstruction Instruction { get; set; }
        #region Constructors/Destructors
        internal DefaultUdpClient(CustomDiscoveryInstruction configuration) : base(UdpServiceType.Default) { Instruction = configuration ?? new DefaultDiscoveryInstruction(); }
        internal DefaultUdpClient(CustomDiscoveryInstruction configuration, long interval) : base(UdpServiceType.Default, interval) { Instruction = configuration ?? new DefaultDiscoveryInstruction(); }
        ~DefaultUdpClient() { }
        #endregion
        protected override byte[] GetBroadcastRequest() => Instruction.Request.GetMessage();
        protected override bool OnPacketReceive(Command command) => Instruction.PacketReceived(command);
    }
}
