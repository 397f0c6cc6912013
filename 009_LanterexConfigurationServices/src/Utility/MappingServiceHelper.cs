using System.Linq;
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Configuration.Contracts.Enumeration;
using Lanterex.Configuration.Core.Utility.Extensions;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;

namespace Lanterex.Configuration.Services.Utility
{
    public static class MappingServiceHelper
    {
        /// <summary>
        /// Creates a session to the controller at its address on the given network interface (else its LAN address).
        /// </summary>
        public static IIPLinkProSession CreateSession(IControllerAsset controllerAsset, SessionChannelFlag channels, NetworkInterfacesEnum networkInterface, bool connect)
        {
            var address = controllerAsset.IPAddresses.FirstOrDefault(a => a.NetworkInterface == networkInterface)
                ?? IPAddressesExtensions.GetLAN(controllerAsset.IPAddresses);
            var proSession = new IPLinkProSession(address.Address);
            if (connect)
            {
                proSession.Connect();
            }
            return proSession;
        }
    }
}
