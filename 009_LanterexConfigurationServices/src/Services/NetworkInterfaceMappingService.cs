/*
 * Reads a controller's per-interface network settings over a session and copies them into NIC
 * setting assets. MapNIC queries one interface by its number, and MapNICCollection runs MapNIC
 * over each asset in turn. GetConnectedNIC builds a fresh asset for the interface the
 * self-broadcast reports, mixing broadcast values with comm-service queries. Every query goes
 * through the network interface comm service from the shared service container, and DHCP server
 * state is read only for Lan1.
 */
using Lanterex.Communication.Services.Services;
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Configuration.Contracts.Enumeration;
using Lanterex.Configuration.Core.Assets.Controllers;
using Lanterex.Configuration.Services.Contracts;
using Lanterex.Configuration.Services.Utility;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanterex.Configuration.Services.Services
{
    public class NetworkInterfaceMappingService : INetworkInterfaceMappingService
    {
        /// <summary>
        /// The default timeout here is 5000, but calls through the interface get 3000; a null
        /// collection fails on Count with a NullReferenceException before MapNIC checks anything.
        /// </summary>
        public bool MapNICCollection(IIPLinkProSession proSession, ICollection<INICSettingsAsset> nicSettingsAsset, int timeout = 5000)
        {
            bool isNICMapped = true;
            for (int index = 0; index < nicSettingsAsset.Count; index++)
            {
                // The flag is reset to true after each call, so a false from MapNIC never changes
                // the result, and an empty collection also gives true; an exception from MapNIC
                // ends the loop with earlier assets filled and later ones untouched.
                isNICMapped |= this.MapNIC(proSession, nicSettingsAsset.ElementAt(index), timeout);
                isNICMapped = true;
            }
            return isNICMapped;
        }

        public bool MapNIC(IIPLinkProSession proSession, INICSettingsAsset nicSettingsAsset, int timeout = 5000)
        {
            // Stays false when the interface reports no IP address, and in that case the asset is
            // not modified.
            bool isNICMapped = false;

            if (proSession == null)
            {
                throw new ArgumentNullException("proSession");
            }

            if (nicSettingsAsset == null)
            {
                throw new ArgumentNullException("nicSettingsAsset");
            }
            
            try 
            {
                int interfaceNumber = nicSettingsAsset.NetworkInterfaceNumber;
                var networkInterfaceCommService = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.INetworkInterfaceCommService>();

                var ipAddressStr = networkInterfaceCommService.GetIpAddress(proSession, interfaceNumber, timeout);
                // An empty IP address is treated as an unused interface, and no other queries are
                // made.
                if (!String.IsNullOrEmpty(ipAddressStr))
                {
                    var macAddress = networkInterfaceCommService.GetMacAddress(proSession, interfaceNumber, timeout);
                    var subnetMask = networkInterfaceCommService.GetSubnetMask(proSession, interfaceNumber, timeout);
                    var gatewayAddress = networkInterfaceCommService.GetGateway(proSession, interfaceNumber, timeout);
                    var dnsServerAddress = networkInterfaceCommService.GetDNSServer(proSession, interfaceNumber, timeout);
                    var isDHCP = networkInterfaceCommService.IsDHCPClient(proSession, interfaceNumber, timeout);
                    var dnsSearchDomains = networkInterfaceCommService.GetDNSSearchDomains(proSession, interfaceNumber, timeout);

                    // All reads above finish before any assignment, so an exception there leaves
                    // the asset unchanged; only the DHCP server query below can fail after the
                    // asset is partly written.
                    nicSettingsAsset.Address = ipAddressStr;
                    nicSettingsAsset.MACAddress = macAddress;
                    nicSettingsAsset.SubnetMask = subnetMask;
                    nicSettingsAsset.GatewayAddress = gatewayAddress;
                    nicSettingsAsset.DNSIPAddress = dnsServerAddress;
                    nicSettingsAsset.IsDHCP = isDHCP;
                    nicSettingsAsset.DNSSearchDomains = dnsSearchDomains;
                    
                    if (interfaceNumber == Convert.ToInt32(NetworkInterfacesEnum.Lan1)) //DHCP server information is per lan not per NIC
                    {
                        // An existing DHCPServer object is reused so its other settings survive;
                        // only the IsDHCPServer flag is refreshed.
                        if (nicSettingsAsset.DHCPServer == null)
                        {
                            nicSettingsAsset.DHCPServer = new DhcpServerSettingsAsset();
                        }
                        nicSettingsAsset.DHCPServer.IsDHCPServer = networkInterfaceCommService.IsDHCPServer(proSession, interfaceNumber, timeout);
                    }

                    isNICMapped = true;
                }
            }
            catch (Exception)
            {
                // Exceptions from the comm service reach the caller with their original stack
                // trace.
                throw;
            }

            return isNICMapped;
        }

        /// <summary>
        /// There is no null check; the session goes straight to the comm service.
        /// </summary>
        public int GetNumberOfNICs(IIPLinkProSession proSession, int timeout = 3000)
        {
            var networkInterfaceCommService = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.INetworkInterfaceCommService>();
            return networkInterfaceCommService.GetNumberOfNICs(proSession, timeout);
        }

        public INICSettingsAsset GetConnectedNIC(IIPLinkProSession proSession, int timeout = 5000)
        {
            // A new asset is built on every call, so an empty self-broadcast returns one with
            // default values and makes no comm-service queries.
            INICSettingsAsset connectedNICSettings = new NICAsset();
            if (proSession == null)
            {
                throw new ArgumentNullException("proSession");
            }
            var networkInterfaceCommService = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.INetworkInterfaceCommService>();
            var connectedSelfBroadcastResponse = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.ISelfBroadcastCommService>().GetSelfBroadcast(proSession, timeout);
            if (connectedSelfBroadcastResponse.Count != 0)
            {
                // The dictionary indexer throws KeyNotFoundException when IpAddress, MacAddress or
                // Interface is absent, and "as string" gives null for non-string values.
                connectedNICSettings.Address = connectedSelfBroadcastResponse["IpAddress"] as string;
                connectedNICSettings.MACAddress = connectedSelfBroadcastResponse["MacAddress"] as string;

                string connectedNetworkInterface = connectedSelfBroadcastResponse["Interface"] as string;
                // If the interface name cannot be converted, the number becomes 0 and all
                // following queries ask about interface 0.
                connectedNICSettings.NetworkInterfaceNumber = NetworkInterfaceConvertor.ConvertNetworkInterface(connectedNetworkInterface) ?? default(int);
                connectedNICSettings.SubnetMask = networkInterfaceCommService.GetSubnetMask(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);
                connectedNICSettings.GatewayAddress = networkInterfaceCommService.GetGateway(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);
                connectedNICSettings.DNSIPAddress = networkInterfaceCommService.GetDNSServer(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);
                connectedNICSettings.IsDHCP = networkInterfaceCommService.IsDHCPClient(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);
                connectedNICSettings.DNSSearchDomains = networkInterfaceCommService.GetDNSSearchDomains(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);

                // As in MapNIC, only Lan1 gets a DHCPServer object and a refreshed server flag.
                if (connectedNICSettings.NetworkInterfaceNumber == Convert.ToInt32(NetworkInterfacesEnum.Lan1))
                {
                    if (connectedNICSettings.DHCPServer == null)
                    {
                        connectedNICSettings.DHCPServer = new DhcpServerSettingsAsset();
                    }
                    connectedNICSettings.DHCPServer.IsDHCPServer = networkInterfaceCommService.IsDHCPServer(proSession, connectedNICSettings.NetworkInterfaceNumber, timeout);
                }
            }

            return connectedNICSettings;
        }
    }
}
