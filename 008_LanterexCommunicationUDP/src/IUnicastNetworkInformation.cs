/*
 * Pairs a local network interface with one of its unicast addresses and the broadcast address for
 * that network.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Lanterex.Communication.UDP
{

    public interface IUnicastNetworkInformation
    {
        IPAddress BroadcastAddress { get; }
        NetworkInterface NetworkInterface { get; }
        UnicastIPAddressInformation UnicastIPAddressInformation { get; }
    }
}
