/*
 * Discovery client for the ICRON service, built around a private IcronInstruction created in
 * either constructor. Broadcasts send the message of that instruction's request, and received
 * commands are answered with the instruction's PacketReceived result.
 */
using Lanterex.Communication.UDP.SIS.Data;
using Lanterex.Communication.UDP.SIS.Instruction;
using Lanterex.Communication.UDP.SIS.Serial;

namespace Lanterex.Communication.UDP
{
    public class IcronUdpClient : UdpClientBase
    {
        private IcronInstruction IcronInstruction { get; set; }

        #region Constructors/Destructors
        internal IcronUdpClient() : base(UdpServiceType.ICRON) { IcronInstruction = new IcronInstruction(); }
        internal IcronUdpClient(long interval) : base(UdpServiceType.ICRON, interval) { IcronInstruction = new IcronInstruction(); }
        ~IcronUdpClient() { }
        #endregion
        protected override byte[] GetBroadcastRequest() => IcronInstruction.Request.GetMessage();
        protected override bool OnPacketReceive(Command command) => IcronInstruction.PacketReceived(command);
    }
}
