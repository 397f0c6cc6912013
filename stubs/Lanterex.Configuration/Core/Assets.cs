// Stand-in for the maker's Lanterex.Configuration library: the configuration assets of a controller and of its network cards.
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Configuration.Contracts.Enumeration;

namespace Lanterex.Configuration.Core.Assets.Controllers
{
    public class ControllerAsset : IControllerAsset
    {
        public ControllerAsset()
        {
            IPAddresses = new List<IPAddressAsset>();
            LoginCredentials = new List<LoginCredentialAsset>();
            LiveSettings = new LiveSettingsAsset();
        }

        public IList<IPAddressAsset> IPAddresses { get; private set; }
        public IList<LoginCredentialAsset> LoginCredentials { get; private set; }
        public int ConnectedNICInterfaceNumber { get; set; }
        public string Hostname { get; set; }
        public LiveSettingsAsset LiveSettings { get; private set; }
    }

    public class IPAddressAsset
    {
        public NetworkInterfacesEnum NetworkInterface { get; set; }
        public string Address { get; set; }
    }

    public class LoginCredentialAsset
    {
        public string Name { get; set; }
        public string DecryptedPassword { get; set; }
    }

    /// <summary>The settings read from the running device.</summary>
    public class LiveSettingsAsset
    {
        public string ModelPartNumber { get; set; }
        public string ModelName { get; set; }
        public string ModelDescription { get; set; }
        public Version FirmwareVersion { get; set; }
        public string FirmwareVersionTag { get; set; }
        public string SerialNumber { get; set; }
        public string EmailServerIPAddress { get; set; }
        public int EmailServerPort { get; set; }
        public string NTPTimeZone { get; set; }
        public string LastUpdatedTime { get; set; }
        public string DNSIPAddress { get; set; }
    }

    public class NICAsset : INICSettingsAsset
    {
        public int NetworkInterfaceNumber { get; set; }
        public string Address { get; set; }
        public string MACAddress { get; set; }
        public string SubnetMask { get; set; }
        public string GatewayAddress { get; set; }
        public IList<string> DNSIPAddress { get; set; }
        public bool IsDHCP { get; set; }
        public IList<string> DNSSearchDomains { get; set; }
        public DhcpServerSettingsAsset DHCPServer { get; set; }
    }

    public class DhcpServerSettingsAsset
    {
        public bool IsDHCPServer { get; set; }
    }
}

namespace Lanterex.Configuration.Core.Utility.Extensions
{
    using Lanterex.Configuration.Core.Assets.Controllers;

    public static class IPAddressesExtensions
    {
        /// <summary>The address on LAN 1, else the first address.</summary>
        public static IPAddressAsset GetLAN(this IList<IPAddressAsset> ipAddresses)
        {
            return ipAddresses.FirstOrDefault(a => a.NetworkInterface == NetworkInterfacesEnum.Lan1) ?? ipAddresses.FirstOrDefault();
        }
    }
}
