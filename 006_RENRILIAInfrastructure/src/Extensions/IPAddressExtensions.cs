/*
 * Parses a strict dotted IPv4 address into an IPAddress, failing on null or blank text, on a part
 * count other than four, and on any part that byte.TryParse rejects.
 */
using System.Net;

namespace RENRILIA.Infrastructure.Extensions
{
    public static class IPAddressExtensions
    {
        /// <summary>Reads a dotted IPv4 address (all four parts, leading zeros allowed).</summary>
        public static bool TryParse(string text, out IPAddress address)
        {
            address = null;
            if (string.IsNullOrWhiteSpace(text)) { return false; }
            var parts = text.Trim().Split('.');
            if (parts.Length != 4) { return false; }
            var bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i], out bytes[i])) { return false; }
            }
            address = new IPAddress(bytes);
            return true;
        }
    }
}
