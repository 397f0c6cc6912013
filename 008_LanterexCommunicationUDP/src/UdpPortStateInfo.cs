using System.Net.Sockets;

namespace Lanterex.Communication.UDP
{
    /// <summary>
    /// Whether the ports of the discovery services are free; if not, the first port in use and the error.
    /// </summary>
    public class UdpPortStateInfo
    {
        public UdpPortStateInfo(SocketException exception, int port, bool isAvailable)
        {
            Exception = exception;
            Port = port;
            IsAvailable = isAvailable;
        }

        public SocketException Exception { get; private set; }
        public int Port { get; private set; }
        public bool IsAvailable { get; private set; }
    }
}
