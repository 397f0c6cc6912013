// Stand-in for the maker's Lanterex.Pro.Communication library: tells whether a host answers, by an ICMP echo.
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Lanterex.Pro.Communication.Utility
{
    public static class ArpHelper
    {
        public enum ErrorCode
        {
            Success,
            HostNotFound,
            NoReply
        }

        /// <summary>
        /// Pings the host; with resolveHost a host name is first looked up and its first address pinged.
        /// </summary>
        public static ErrorCode PingIt(string host, int timeout, byte[] buffer, PingOptions options, bool resolveHost)
        {
            try
            {
                string target = resolveHost ? Dns.GetHostAddresses(host)[0].ToString() : host;
                using (var ping = new Ping())
                {
                    var reply = ping.Send(target, timeout, buffer ?? new byte[32], options);
                    return reply.Status == IPStatus.Success ? ErrorCode.Success : ErrorCode.NoReply;
                }
            }
            catch (Exception e) when (e is PingException || e is System.Net.Sockets.SocketException || e is IndexOutOfRangeException)
            {
                return ErrorCode.HostNotFound;
            }
        }
    }
}
