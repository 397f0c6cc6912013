// Stand-in for the maker's Lanterex.Pro.Communication library: the contract of a session to an IPLink Pro controller.
using Lanterex.Pro.Communication.Contracts.Data;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;

namespace Lanterex.Pro.Communication.Contracts.IPLinkPro
{
    public delegate void GMCommandEventHandler(IIPLinkProSession sender, IGMCommand command);

    public delegate void StatusEventHandler(object source, IStatusEventArgs e);

    [System.Flags]
    public enum SessionChannelFlag
    {
        None = 0,
        GlobalMessaging = 1
    }

    public interface IIPLinkProSession
    {
        string Host { get; }

        event GMCommandEventHandler GMCommandSent;
        event GMCommandEventHandler GMCommandReceived;
        event StatusEventHandler CommandError;
        event StatusEventHandler ConnectionError;
        event StatusEventHandler PasswordError;

        void Send(IGMCommand command);
        bool IsConnected();
        void Connect();
    }
}
