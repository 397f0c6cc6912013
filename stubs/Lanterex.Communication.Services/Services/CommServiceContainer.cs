// Stand-in for the maker's Lanterex.Communication.Services library: the locator of the device services, and a plain
// device service that reads each setting as a global-messaging "get" of its URI over the session.
using System.Collections.Generic;
using Lanterex.Communication.Services.Base.Services;
using Lanterex.Communication.Services.Contracts;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;

namespace Lanterex.Communication.Services.Services
{
    public class CommServiceContainer
    {
        private static readonly CommServiceContainer _instance = new CommServiceContainer();

        public static CommServiceContainer Instance
        {
            get { return _instance; }
        }

        /// <summary>A new service for each caller, since a service waits for one reply at a time.</summary>
        public T GetService<T>() where T : class
        {
            return new DeviceCommService() as T;
        }
    }

    public class DeviceCommService : GMCommServiceBase, IModelAssetsCommService, ISelfBroadcastCommService, INetworkInterfaceCommService
    {
        private T Get<T>(IIPLinkProSession proSession, string uri, int timeout)
        {
            var reply = GetGMCommand(proSession, new GMCommand("get", uri), timeout);
            return reply != null && reply.Value is T ? (T)reply.Value : default(T);
        }

        public string GetModelAssets(IIPLinkProSession s, int timeout) { return Get<string>(s, "/device/modelassets", timeout); }
        public IDictionary<string, object> GetSelfBroadcast(IIPLinkProSession s, int timeout) { return Get<IDictionary<string, object>>(s, "/device/selfbroadcast", timeout) ?? new Dictionary<string, object>(); }
        public string GetModelDescription(IIPLinkProSession s, int timeout) { return Get<string>(s, "/device/modeldescription", timeout); }
        public string GetMailSMTPIPAddress(IIPLinkProSession s, int timeout) { return Get<string>(s, "/mail/smtp/ipaddress", timeout); }
        public int GetMailSMTPPort(IIPLinkProSession s, int timeout) { return Get<int>(s, "/mail/smtp/port", timeout); }
        public string GetTimezone(IIPLinkProSession s, int timeout) { return Get<string>(s, "/time/timezone", timeout); }
        public int GetNumberOfNICs(IIPLinkProSession s, int timeout) { return Get<int>(s, "/network/niccount", timeout); }
        public string GetIpAddress(IIPLinkProSession s, int nic, int timeout) { return Get<string>(s, "/network/nic/" + nic + "/ipaddress", timeout); }
        public string GetMacAddress(IIPLinkProSession s, int nic, int timeout) { return Get<string>(s, "/network/nic/" + nic + "/macaddress", timeout); }
        public string GetSubnetMask(IIPLinkProSession s, int nic, int timeout) { return Get<string>(s, "/network/nic/" + nic + "/subnetmask", timeout); }
        public string GetGateway(IIPLinkProSession s, int nic, int timeout) { return Get<string>(s, "/network/nic/" + nic + "/gateway", timeout); }
        public IList<string> GetDNSServer(IIPLinkProSession s, int nic, int timeout) { return Get<IList<string>>(s, "/network/nic/" + nic + "/dnsservers", timeout); }
        public bool IsDHCPClient(IIPLinkProSession s, int nic, int timeout) { return Get<bool>(s, "/network/nic/" + nic + "/dhcpclient", timeout); }
        public IList<string> GetDNSSearchDomains(IIPLinkProSession s, int nic, int timeout) { return Get<IList<string>>(s, "/network/nic/" + nic + "/dnssearchdomains", timeout); }
        public bool IsDHCPServer(IIPLinkProSession s, int nic, int timeout) { return Get<bool>(s, "/network/nic/" + nic + "/dhcpserver", timeout); }
    }
}
