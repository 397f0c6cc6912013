// Stand-in for the maker's Lanterex.Communication library, which links to a device: the settings of a Telnet link to
// the in-process device stand-in (DeviceStandIn); no socket is opened.
using System.Net;

namespace Lanterex.Communication
{
    public class TelnetSettings
    {
        public TelnetSettings(DnsEndPoint endPoint, string password)
        {
            EndPoint = endPoint;
            Password = password ?? string.Empty;
        }

        internal DnsEndPoint EndPoint { get; private set; }

        internal string Password { get; private set; }
    }
}
