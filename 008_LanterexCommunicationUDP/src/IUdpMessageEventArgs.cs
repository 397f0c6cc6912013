/*
 * Describes one device's reply to a discovery broadcast as text values and nullable numbers, along
 * with the service it came from and the raw payload. Most values are read-only, but IpAddress,
 * GmResponseValues and the numeric and text extras at the end can be set after the object is
 * built.
 */
using System.Collections.Generic;
using Lanterex.Communication.UDP.SIS.Instruction;

namespace Lanterex.Communication.UDP
{

    public interface IUdpMessageEventArgs
    {
        string HostName { get; }
        string Firmware { get; }
        /// <summary>
        /// Typed as a string, like the other reply values, rather than as a bool.
        /// </summary>
        string HasAdminPassword { get; }

        [System.Obsolete("'HasUserPassword' has been deprecated! It was never used.")]
        string HasUserPassword { get; }

        /// <summary>
        /// The only address member with a setter; the A/B and IPv6 variants below are read-only.
        /// </summary>
        string IpAddress { get; set; }
        string IpAddressA { get; }
        string IpAddressB { get; }
        string IpAddressAv6 { get; }
        string IpAddressBv6 { get; }
        string MacAddress { get; }
        string MacAddressA { get; }
        string MacAddressB { get; }
        string ModelName { get; }
        string PartNumber { get; }
        string Port { get; }
        string Gateway { get; }
        string Subnet { get; }
        string DNS { get; }
        string DHCP { get; }

        [System.Obsolete("If you're looking for the 'Persona' value, you can also look inside the new 'GmResponseValues' dictionary. If the device supports 'Persona', the value will be inside the 'GmResponseValues'. However, if this property 'Persona' contains a value, then that means the serializer was able to identify it and add it to this instance. In that case, you do not need the 'GmResponseValues'.")]
        string Persona { get; }
        /// <summary>
        /// UdpServiceType is a Flags enum, so test bits rather than compare for equality.
        /// </summary>
        UdpServiceType Source { get; }
        IPayload Payload { get; }

        IDictionary<string, string> GmResponseValues { get; set; } 

        /// <summary>
        /// Nullable, so an absent value can be told apart from zero.
        /// </summary>
        int? AvDiscovery { get; set; }
        long? BoxId { get; set; }
        long? SystemId { get; set; }
        long? SubBoxId { get; set; }
        string Location { get; set; }
        string Description { get; set; }
        string SerialNumber { get; set; }

        /// <summary>
        /// Every class already inherits ToString from object, so this member adds no extra
        /// requirement on implementers.
        /// </summary>
        string ToString();
    }
}
