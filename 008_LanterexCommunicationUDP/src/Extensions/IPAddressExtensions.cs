/*
 * Helpers for IPv4 address arithmetic, a flag test for UdpServiceType, and an order-free
 * comparison of network lists. A range check turns each address into an unsigned 32-bit number
 * with the first octet most significant and compares the numbers. A broadcast address is the host
 * address with every bit outside the mask set. Two network lists match when they hold the same
 * interfaces with the same broadcast addresses, in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Lanterex.Communication.UDP.Extensions
{
    internal static class IPAddressExtensions
    {
        public static bool TryParse(string ipAddress, out IPAddress address)
        {
            // A null string is passed on as an empty string, which does not parse, so the result
            // is false instead of an exception.
            return IPAddress.TryParse(ipAddress ?? "", out address);
        }

        public static bool IsWithinRange(this IPAddress address, IPAddress lower, IPAddress upper)
        {
            uint value = ToUInt32(address);
            return ToUInt32(lower) <= value && value <= ToUInt32(upper);
        }

        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress mask)
        {
            byte[] bytes = address.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] | ~maskBytes[i]);
            }
            return new IPAddress(bytes);
        }

        private static uint ToUInt32(IPAddress address)
        {
            return BitConverter.ToUInt32(address.MapToIPv4().GetAddressBytes().Reverse().ToArray(), 0);
        }
    }

    internal static class UdpServiceTypeExtensions
    {
        public static bool Has(this UdpServiceType serviceType, UdpServiceType flag)
        {
            return (serviceType & flag) == flag;
        }
    }

    internal static class NetworkExtensions
    {
        /// <summary>
        /// True when both hold the same networks, in any order; two nulls are equivalent.
        /// </summary>
        public static bool SequenceEquivalent(this IEnumerable<IUnicastNetworkInformation> first, IEnumerable<IUnicastNetworkInformation> second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            var comparer = new NetworkInterfaceComparer();
            // Except alone would miss extra items in the second list, so the counts are compared
            // first.
            return first.Count() == second.Count() && !first.Except(second, comparer).Any();
        }
    }

    internal class NetworkInterfaceComparer : IEqualityComparer<IUnicastNetworkInformation>
    {
        public bool Equals(IUnicastNetworkInformation x, IUnicastNetworkInformation y)
        {
            if (x == null || y == null)
                return x == y;
            return x.NetworkInterface?.Id == y.NetworkInterface?.Id && Object.Equals(x.BroadcastAddress, y.BroadcastAddress);
        }

        public int GetHashCode(IUnicastNetworkInformation obj)
        {
            // Only the broadcast address is hashed, so any two items that Equals calls equal get
            // the same hash.
            return obj?.BroadcastAddress?.GetHashCode() ?? 0;
        }
    }
}
