using System;
using Lanterex.Configuration.Contracts.Enumeration;

namespace Lanterex.Configuration.Services.Utility
{
    public static class NetworkInterfaceConvertor
    {
        /// <summary>
        /// The interface number of a device's interface name such as "LAN1" or "LAN 2"; null for an unknown name.
        /// </summary>
        public static int? ConvertNetworkInterface(string networkInterface)
        {
            NetworkInterfacesEnum value;
            if (networkInterface != null
                && Enum.TryParse(networkInterface.Replace(" ", ""), true, out value)
                && Enum.IsDefined(typeof(NetworkInterfacesEnum), value))
            {
                return (int)value;
            }
            return null;
        }
    }
}
