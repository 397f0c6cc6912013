/*
 * Pairs a network interface with one of its unicast addresses and works out the subnet broadcast
 * address used for discovery. GroupClass wraps a single value.
 */
using System.Net;
using System.Net.NetworkInformation;
using Lanterex.Communication.UDP.Extensions;

namespace Lanterex.Communication.UDP
{
    public class UnicastNetworkInformation : IUnicastNetworkInformation
    {
        public UnicastNetworkInformation(NetworkInterface networkInterface, UnicastIPAddressInformation unicastIPAddressInformation)
        {
            NetworkInterface = networkInterface;
            UnicastIPAddressInformation = unicastIPAddressInformation;
            BroadcastAddress = unicastIPAddressInformation.Address.GetBroadcastAddress(unicastIPAddressInformation.IPv4Mask);
        }

        public IPAddress BroadcastAddress { get; private set; }
        public NetworkInterface NetworkInterface { get; private set; }
        public UnicastIPAddressInformation UnicastIPAddressInformation { get; private set; }
    }

    internal class GroupClass<T>
    {
        public GroupClass(T unicastIPInfo)
        {
            UnicastIPInfo = unicastIPInfo;
        }

        public T UnicastIPInfo { get; private set; }
    }
}
