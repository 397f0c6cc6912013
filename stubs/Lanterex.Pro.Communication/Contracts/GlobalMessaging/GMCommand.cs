// Stand-in for the maker's Lanterex.Pro.Communication library: a global-messaging command (method, URI, value).
using System;

namespace Lanterex.Pro.Communication.Contracts.GlobalMessaging
{
    public interface IGMCommand
    {
        bool IsEcho { get; }
        string URIString { get; }
        string MethodString { get; }
        object Value { get; }
        bool IsURIMatch(string uri);
    }

    public class GMCommand : IGMCommand
    {
        public GMCommand(string methodString, string uriString, object value = null, bool isEcho = false)
        {
            MethodString = methodString;
            URIString = uriString;
            Value = value;
            IsEcho = isEcho;
        }

        public bool IsEcho { get; private set; }
        public string URIString { get; private set; }
        public string MethodString { get; private set; }
        public object Value { get; private set; }

        public bool IsURIMatch(string uri)
        {
            return string.Equals(URIString?.TrimEnd('/'), uri?.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
