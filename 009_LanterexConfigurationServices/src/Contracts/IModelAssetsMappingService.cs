/*
 * Declares the contract for fetching a controller's model assets as text and for refreshing a
 * controller asset's live settings over an existing session.
 */
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;

namespace Lanterex.Configuration.Services.Contracts
{
    public interface IModelAssetsMappingService
    {
        string GetModelAssets(IControllerAsset deviceAsset, int timeout = 3000);

        IControllerAsset GetLiveSettings(IIPLinkProSession proSession, IControllerAsset controllerAsset, int timeout = 3000);
    }
}
