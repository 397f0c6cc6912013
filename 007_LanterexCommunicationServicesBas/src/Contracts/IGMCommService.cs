/*
 * Declares one call that sends a GM command on a session and returns the matching reply within a
 * timeout.
 */
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;

namespace Lanterex.Communication.Services.Base.Contracts
{
    public interface IGMCommService
    {
        IGMCommand GetGMCommand(IIPLinkProSession proSession, IGMCommand gmCommand, int timeout = 15000);
    }
}
