// Stand-in for the maker's Lanterex.Configuration library: the contracts of a controller's configuration assets.
using System.Collections.Generic;
using Lanterex.Configuration.Core.Assets.Controllers;

namespace Lanterex.Configuration.Contracts.Enumeration
{
    public enum NetworkInterfacesEnum
    {
        None = 0,
        Lan1 = 1,
        Lan2 = 2
    }
}

namespace Lanterex.Configuration.Contracts.Assets.Controllers
{
    public interface IControllerAsset
    {
        IList<IPAddressAsset> IPAddresses { get; }
        IList<LoginCredentialAsset> LoginCredentials { get; }
        int ConnectedNICInterfaceNumber { get; set; }
        string Hostname { get; set; }
        LiveSettingsAsset LiveSettings { get; }
    }

    public interface INICSettingsAsset
    {
        int NetworkInterfaceNumber { get; set; }
        string Address { get; set; }
        string MACAddress { get; set; }
        string SubnetMask { get; set; }
        string GatewayAddress { get; set; }
        IList<string> DNSIPAddress { get; set; }
        bool IsDHCP { get; set; }
        IList<string> DNSSearchDomains { get; set; }
        DhcpServerSettingsAsset DHCPServer { get; set; }
    }
}
