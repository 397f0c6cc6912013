using System;
using System.Collections.Generic;
using System.Net;
using Lanterex.Communication.UDP.SIS.Serial;

namespace Lanterex.Communication.UDP
{
    /// <summary>
    /// A device's reply to a discovery broadcast: its Name=Value pairs and where it came from.
    /// </summary>
    public class UdpResponse
    {
        public UdpResponse(Command command)
        {
            Values = command.Values;
            EndPoint = command.EndPoint;
        }

        public IDictionary<string, string> Values { get; private set; }
        public IPEndPoint EndPoint { get; private set; }
    }

    public class UdpMessageEventArgs : EventArgs
    {
        private readonly UdpResponse _response;

        public UdpMessageEventArgs(UdpResponse response)
        {
            _response = response;
            // A device that does not name its address is at the address its reply came from.
            IpAddress = Get("IpAddress") ?? response.EndPoint.Address.ToString();
        }

        public string IpAddress { get; set; }
        public string PartNumber { get { return Get("PartNumber"); } }
        public string HostName { get { return Get("HostName"); } }
        public string ModelName { get { return Get("ModelName"); } }

        private string Get(string name)
        {
            string value;
            return _response.Values.TryGetValue(name, out value) ? value : null;
        }
    }
}
