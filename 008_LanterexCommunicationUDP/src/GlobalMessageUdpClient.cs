/*
 * Discovery client for the GCPro service that owns its own GlobalMessageInstruction. The broadcast
 * payload is that instruction's raw request text encoded as ASCII, and every received command is
 * passed to the instruction, whose result is returned. The optional interval goes straight to the
 * base client.
 */
using Lanterex.Communication.UDP.SIS.Instruction;
using Lanterex.Communication.UDP.SIS.Serial;
using System.Text;

namespace Lanterex.Communication.UDP
{
    public class GlobalMessageUdpClient : UdpClientBase
    {
        private GlobalMessageInstruction GlobalMessageInstruction { get; set; }

        #region Constructors/Destructors
        internal GlobalMessageUdpClient() : base(UdpServiceType.GCPro) { GlobalMessageInstruction = new GlobalMessageInstruction(); }
        internal GlobalMessageUdpClient(long interval) : base(UdpServiceType.GCPro, interval) { GlobalMessageInstruction = new GlobalMessageInstruction(); }
        ~GlobalMessageUdpClient() { }
        #endregion
        protected override byte[] GetBroadcastRequest() => Encoding.ASCII.GetBytes(GlobalMessageInstruction.Request.RawRequest);
        protected override bool OnPacketReceive(Command command) => GlobalMessageInstruction.PacketReceived(command);
    }
}
