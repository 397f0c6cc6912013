using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Lanterex.Communication.UDP.SIS.Serial
{
    /// <summary>
    /// A packet received by a discovery client: its bytes, its sender, and the Name=Value pairs of its text lines.
    /// </summary>
    public class Command
    {
        public Command(byte[] data, IPEndPoint endPoint)
        {
            Data = data;
            EndPoint = endPoint;
            Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in Encoding.ASCII.GetString(data).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    Values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        public byte[] Data { get; private set; }
        public IPEndPoint EndPoint { get; private set; }
        public IDictionary<string, string> Values { get; private set; }
    }
}
