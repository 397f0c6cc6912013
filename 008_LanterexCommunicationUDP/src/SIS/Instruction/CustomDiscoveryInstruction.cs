using System.Text;
using Lanterex.Communication.UDP.SIS.Serial;

namespace Lanterex.Communication.UDP.SIS.Instruction
{
    /// <summary>
    /// The request a discovery client broadcasts, as text and as the bytes sent.
    /// </summary>
    public class DiscoveryRequest
    {
        public DiscoveryRequest(string rawRequest)
        {
            RawRequest = rawRequest;
        }

        public string RawRequest { get; private set; }

        public byte[] GetMessage()
        {
            return Encoding.ASCII.GetBytes(RawRequest);
        }
    }

    /// <summary>
    /// A discovery instruction: the request to broadcast, and the test that a received packet is a device's reply.
    /// A reply is ASCII text lines of Name=Value pairs (PartNumber, ModelName, HostName, IpAddress, MacAddress, Firmware, ...);
    /// it must name the device's part number, which also tells it from the client's own broadcast.
    /// </summary>
    public class CustomDiscoveryInstruction
    {
        public CustomDiscoveryInstruction(string rawRequest)
        {
            Request = new DiscoveryRequest(rawRequest);
        }

        public DiscoveryRequest Request { get; private set; }

        public virtual bool PacketReceived(Command command)
        {
            return command.Values.ContainsKey("PartNumber");
        }
    }

    public class DefaultDiscoveryInstruction : CustomDiscoveryInstruction
    {
        public DefaultDiscoveryInstruction() : base("DISCOVER") { }
    }

    public class GlobalMessageInstruction : CustomDiscoveryInstruction
    {
        public GlobalMessageInstruction() : base("DISCOVER GM") { }
    }
}
