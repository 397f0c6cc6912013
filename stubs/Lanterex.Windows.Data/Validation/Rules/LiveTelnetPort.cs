// Stand-in for the maker's Lanterex.Windows.Data library: a Telnet port, the standard port 23 or
// a port from 1024 to 65535.
using System.Globalization;
using System.Windows.Controls;

namespace Lanterex.Windows.Data.Validation.Rules
{
    public class LiveTelnetPort : ValidationRuleBase
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int port;
            if (value == null || !int.TryParse(value.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out port))
                return ReturnValidationResult(false, "Enter a port number.");
            if (port != 23 && (port < 1024 || port > 65535))
                return ReturnValidationResult(false, "Enter port 23 or a port from 1024 to 65535.");
            return ReturnValidationResult(true, null);
        }
    }
}
