// Stand-in for the maker's Lanterex.Communication.Services library: the contracts of the device services that read
// a controller's settings over a session.
using System.Collections.Generic;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;

namespace Lanterex.Communication.Services.Contracts
{
    public interface IModelAssetsCommService
    {
        string GetModelAssets(IIPLinkProSession proSession, int timeout);
    }

    public interface ISelfBroadcastCommService
    {
        IDictionary<string, object> GetSelfBroadcast(IIPLinkProSession proSession, int timeout);
    }

    public interface INetworkInterfaceCommService
    {
        string GetModelDescription(IIPLinkProSession proSession, int timeout);
        string GetMailSMTPIPAddress(IIPLinkProSession proSession, int timeout);
        int GetMailSMTPPort(IIPLinkProSession proSession, int timeout);
        string GetTimezone(IIPLinkProSession proSession, int timeout);
        int GetNumberOfNICs(IIPLinkProSession proSession, int timeout);
        string GetIpAddress(IIPLinkProSession proSession, int nic, int timeout);
        string GetMacAddress(IIPLinkProSession proSession, int nic, int timeout);
        string GetSubnetMask(IIPLinkProSession proSession, int nic, int timeout);
        string GetGateway(IIPLinkProSession proSession, int nic, int timeout);
        IList<string> GetDNSServer(IIPLinkProSession proSession, int nic, int timeout);
        bool IsDHCPClient(IIPLinkProSession proSession, int nic, int timeout);
        IList<string> GetDNSSearchDomains(IIPLinkProSession proSession, int nic, int timeout);
        bool IsDHCPServer(IIPLinkProSession proSession, int nic, int timeout);
    }
}
