// Stand-in for the maker's Lanterex.Communication library, which links to a device: an SIS command (text or binary
// packet) and the answer of the in-process device stand-in (DeviceStandIn) to it.
using System.Text;

namespace Lanterex.Communication
{
    public class SISCommand
    {
        public SISCommand(string command)
        {
            Command = command;
        }

        public SISCommand(BinaryPacket packet)
        {
            Packet = packet;
        }

        internal string Command { get; private set; }

        internal BinaryPacket Packet { get; private set; }

        /// <summary>The device's answer as text, e.g. "E10\r\n".</summary>
        public string StrResponse { get; private set; }

        /// <summary>The device's answer as bytes.</summary>
        public byte[] BufferResponse { get; private set; }

        /// <summary>The packet the device sent back for a binary read; null otherwise.</summary>
        public BinaryPacket BinaryDataResponse { get; internal set; }

        internal void SetResponse(string response)
        {
            StrResponse = response;
            BufferResponse = Encoding.ASCII.GetBytes(response);
        }
    }
}
