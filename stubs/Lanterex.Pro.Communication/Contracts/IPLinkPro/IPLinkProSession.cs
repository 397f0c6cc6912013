// Stand-in for the maker's IPLink Pro controller session: a plain device that answers global-messaging commands
// from the values it holds (URI to value), one device per host. It connects only to this machine (a loopback address).
using System;
using System.Collections.Generic;
using System.Net;
using Lanterex.Pro.Communication.Contracts.Data;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;

namespace Lanterex.Pro.Communication.Contracts.IPLinkPro
{
    public class IPLinkProSession : IIPLinkProSession
    {
        // The values of each host's device, reached by every session to that host.
        private static readonly Dictionary<string, IDictionary<string, object>> Devices = new Dictionary<string, IDictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IGMCommand> _pending = new List<IGMCommand>();
        private bool _connected;

        public IPLinkProSession(string host)
        {
            Host = host;
            lock (Devices)
            {
                IDictionary<string, object> values;
                if (!Devices.TryGetValue(host, out values))
                {
                    Devices[host] = values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                }
                Values = values;
            }
        }

        public string Host { get; private set; }

        /// <summary>The values of the host's device by URI.</summary>
        public IDictionary<string, object> Values { get; private set; }

        public event GMCommandEventHandler GMCommandSent;
        public event GMCommandEventHandler GMCommandReceived;
        public event StatusEventHandler CommandError;
        public event StatusEventHandler ConnectionError;
        public event StatusEventHandler PasswordError;

        public bool IsConnected()
        {
            return _connected;
        }

        public void Connect()
        {
            IPAddress address;
            if (!IPAddress.TryParse(Host, out address) || !IPAddress.IsLoopback(address))
            {
                ConnectionError?.Invoke(this, new StatusEventArgs("Host not reachable: " + Host));
                return;
            }
            _connected = true;
            var pending = _pending.ToArray();
            _pending.Clear();
            Array.ForEach(pending, Send);
        }

        /// <summary>Sends a command; before the session connects, it waits until Connect.</summary>
        public void Send(IGMCommand command)
        {
            if (!_connected)
            {
                _pending.Add(command);
                return;
            }
            GMCommandSent?.Invoke(this, command);
            GMCommandReceived?.Invoke(this, new GMCommand(command.MethodString, command.URIString, command.Value, true));
            if (command.MethodString == "set")
            {
                Values[command.URIString] = command.Value;
            }
            object value;
            if (Values.TryGetValue(command.URIString, out value))
            {
                GMCommandReceived?.Invoke(this, new GMCommand("set", command.URIString, value));
            }
        }
    }
}
