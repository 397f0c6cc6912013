/*
 * Reads identity and live settings from a controller and writes them into its configuration asset.
 * GetModelAssets opens its own session from the asset and returns the comm service's model-asset
 * text. GetLiveSettings uses a caller-supplied session. It takes part number, model, version,
 * serial number and hostname from the controller's self-broadcast dictionary and fetches the rest
 * through the network interface comm service. It also updates ConnectedNICInterfaceNumber, which a
 * later GetModelAssets call uses for its session.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Lanterex.Communication.Services.Services;
using Lanterex.Configuration.Contracts.Assets.Controllers;
using Lanterex.Configuration.Contracts.Enumeration;
using Lanterex.Configuration.Services.Contracts;
using Lanterex.Configuration.Core.Utility.Extensions;
using Lanterex.Configuration.Services.Utility;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;

namespace Lanterex.Configuration.Services.Services
{
    public class ModelAssetsMappingService : IModelAssetsMappingService
    {
        /// <summary>
        /// Calls made through IModelAssetsMappingService get that interface's default timeout of
        /// 3000, because C# takes optional argument defaults from the type the call is bound to;
        /// 15000 applies only to calls made on this class directly.
        /// </summary>
        public string GetModelAssets(IControllerAsset deviceAsset, int timeout = 15000)
        {

            string modelAddress = IPAddressesExtensions.GetLAN(deviceAsset.IPAddresses).Address;
            // Assumes the asset has at least one login credential; only the first entry is read.
            string userName = deviceAsset.LoginCredentials[0].Name;
            string password = deviceAsset.LoginCredentials[0].DecryptedPassword;
            var modelAssetsCommService = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.IModelAssetsCommService>();
            // The session's interface comes from ConnectedNICInterfaceNumber, which
            // GetLiveSettings refreshes from the self-broadcast, so the stored number decides
            // which NIC is used here.
            var proSession = MappingServiceHelper.CreateSession(deviceAsset, (global::Lanterex.Pro.Communication.Contracts.IPLinkPro.SessionChannelFlag) 1, (NetworkInterfacesEnum)deviceAsset.ConnectedNICInterfaceNumber, true);
            
            return modelAssetsCommService.GetModelAssets(proSession, timeout);
        }

        /// <summary>
        /// Fills the passed asset in place and returns that same instance.
        /// </summary>
        public IControllerAsset GetLiveSettings(IIPLinkProSession proSession, IControllerAsset controllerAsset, int timeout = 15000)
        {
            if (proSession == null)
            {
                throw new ArgumentNullException("proSession");
            }

            if (controllerAsset == null)
            {
                throw new ArgumentNullException("controllerAsset");
            }

            var networkInterfaceCommService = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.INetworkInterfaceCommService>();
            var connectedSelfBroadcastResponse = CommServiceContainer.Instance.GetService<global::Lanterex.Communication.Services.Contracts.ISelfBroadcastCommService>().GetSelfBroadcast(proSession, timeout);
            // An empty self-broadcast leaves the asset untouched, including LastUpdatedTime.
            if (connectedSelfBroadcastResponse.Count == 0)
            {
                return controllerAsset;
            }

            // A missing key comes back as a plain object whose ToString gives "System.Object", so
            // the field is overwritten with that text; a key present with a null value makes
            // ToString throw.
            controllerAsset.LiveSettings.ModelPartNumber = GetSelfBroadcastObject(connectedSelfBroadcastResponse, "PartNumber").ToString();
            controllerAsset.LiveSettings.ModelName = GetSelfBroadcastObject(connectedSelfBroadcastResponse, "Model").ToString();
            controllerAsset.LiveSettings.ModelDescription = networkInterfaceCommService.GetModelDescription(proSession, timeout);
            // When the version text cannot be converted, the firmware version falls back to an
            // empty Version (0.0).
            controllerAsset.LiveSettings.FirmwareVersion = StringToVersionConverter.ToVersion(GetSelfBroadcastObject(connectedSelfBroadcastResponse, "Version").ToString()) ?? new Version();
            controllerAsset.LiveSettings.FirmwareVersionTag = StringToVersionConverter.ToVersionTag(GetSelfBroadcastObject(connectedSelfBroadcastResponse, "Version").ToString());
            controllerAsset.LiveSettings.SerialNumber = GetSelfBroadcastObject(connectedSelfBroadcastResponse, "SerialNumber").ToString();
            controllerAsset.LiveSettings.EmailServerIPAddress = networkInterfaceCommService.GetMailSMTPIPAddress(proSession, timeout);
            controllerAsset.LiveSettings.EmailServerPort = networkInterfaceCommService.GetMailSMTPPort(proSession, timeout);
            controllerAsset.LiveSettings.NTPTimeZone = networkInterfaceCommService.GetTimezone(proSession, timeout);
            controllerAsset.Hostname = GetSelfBroadcastObject(connectedSelfBroadcastResponse, "Hostname").ToString();
            // Stored as local time text: two-digit month, day and year, then a 12-hour clock with
            // AM or PM.
            controllerAsset.LiveSettings.LastUpdatedTime = DateTime.Now.ToString("MM-dd-yy h:mm:ss tt");

            var connectedNetwork = GetSelfBroadcastObject(connectedSelfBroadcastResponse, "Interface");
            // A missing Interface key yields a plain object, which fails the string test, so the
            // NIC number and DNS address keep their old values.
            if (connectedNetwork != null && connectedNetwork is string)
            {
                var connectedNetworkInterface = NetworkInterfaceConvertor.ConvertNetworkInterface(connectedNetwork.ToString());
                if (connectedNetworkInterface.HasValue)
                {
                    // If the name does not convert, the previous NIC number is kept and the DNS
                    // lookup below uses it.
                    controllerAsset.ConnectedNICInterfaceNumber = Convert.ToInt32(connectedNetworkInterface);
                }
                var dnsIpAddress = networkInterfaceCommService.GetDNSServer(proSession, controllerAsset.ConnectedNICInterfaceNumber, timeout);
                if (dnsIpAddress != null && dnsIpAddress.Count > 0)
                {
                    // Only the first DNS server returned is stored; an empty or null list keeps
                    // the old address.
                    controllerAsset.LiveSettings.DNSIPAddress = dnsIpAddress[0];
                }
            }

            return controllerAsset;
        }

        /// <summary>
        /// Returns the value for key, or a new plain object when the key is absent, so callers
        /// never get a KeyNotFoundException.
        /// </summary>
        private Object GetSelfBroadcastObject(IDictionary<string,object> selfBroadcast, string key)
        {
            if (selfBroadcast.ContainsKey(key))
            {
                return selfBroadcast[key];
            } 
            return new Object();
        }
    }
}
