// Stand-in for the maker's Lanterex.Communication library, which links to a device: a binary packet sent to or read
// from the in-process device stand-in (DeviceStandIn).
namespace Lanterex.Communication
{
    public class BinaryPacket
    {
        /// <param name="header">The packet's header, which names what the data is for (e.g. "    EDID").</param>
        public BinaryPacket(string header)
        {
            Header = header;
        }

        internal string Header { get; private set; }

        public byte[] Data { get; set; }
    }
}
