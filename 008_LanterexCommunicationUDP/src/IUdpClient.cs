using System;
using System.Collections.Generic;
using System.Net;

namespace Lanterex.Communication.UDP
{
    /// <summary>
    /// A UDP discovery service: broadcasts a discovery instruction on the chosen networks and reports the devices' replies.
    /// </summary>
    public interface IUdpClient : IDisposable
    {
        event EventHandler<int> PortOccupied;
        event EventHandler<UdpMessageEventArgs> UdpMessageReceived;
        event EventHandler BroadcastRequestSent;
        event EventHandler BroadcastStarted;
        event EventHandler BroadcastStopped;

        bool IsBroadcasting { get; }

        void ClearRange();
        void Connect(IUnicastNetworkInformation ni = null);
        void Connect(IEnumerable<IUnicastNetworkInformation> nics);
        void Disconnect();
        void Pause();
        void Resume();
        void UpdateFilter(IEnumerable<string> partNumbers);
        void UpdateRange(IPAddress lower, IPAddress upper);
    }
}
