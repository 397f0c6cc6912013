/*
 * Declares the contract for reading network interface settings from a controller over a session:
 * filling one or many NIC assets, counting NICs, and building the NIC the session is connected
 * through.
 */
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using System.Collections.Generic;

namespace Lanterex.Configuration.Services.Contracts
{
    public interface INetworkInterfaceMappingService
    {
        bool MapNICCollection(IIPLinkProSession proSession, ICollection<INICSettingsAsset> nicSettingsAsset, int timeout = 3000);
        bool MapNIC(IIPLinkProSession proSession, INICSettingsAsset nicSettingsAsset, int timeout = 3000);
        int GetNumberOfNICs(IIPLinkProSession proSession, int timeout = 3000);
        INICSettingsAsset GetConnectedNIC(IIPLinkProSession proSession, int timeout = 3000);
    }
}
