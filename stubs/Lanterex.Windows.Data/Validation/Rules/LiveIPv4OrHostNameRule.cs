// Stand-in for the maker's Lanterex.Windows.Data library: an IPv4 address in dotted form, or a
// host name (labels of letters, digits and hyphens, not starting or ending with a hyphen) whose
// length lies within an inclusive range.
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace Lanterex.Windows.Data.Validation.Rules
{
    public class LiveIPv4OrHostNameRule : ValidationRuleBase
    {
        public LiveIPv4OrHostNameRule(string fieldName, int minLength, int maxLength)
        {
            FieldName = fieldName;
            MinLength = minLength;
            MaxLength = maxLength;
        }

        public string FieldName { get; private set; }

        public int MinLength { get; private set; }

        public int MaxLength { get; private set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var text = value == null ? string.Empty : value.ToString().Trim();
            if (text.Length < MinLength || text.Length > MaxLength)
                return ReturnValidationResult(false, string.Format("{0} must be {1} to {2} characters long.", FieldName, MinLength, MaxLength));

            var parts = text.Split('.');
            if (parts.All(p => p.Length > 0 && p.All(char.IsDigit)))
            {
                if (parts.Length == 4 && parts.All(p => p.Length <= 3 && int.Parse(p, CultureInfo.InvariantCulture) <= 255))
                    return ReturnValidationResult(true, null);
                return ReturnValidationResult(false, string.Format("{0} is not a valid IPv4 address.", FieldName));
            }

            var validHostName = parts.All(p => p.Length > 0 && p.Length <= 63 && p[0] != '-' && p[p.Length - 1] != '-' &&
                                               p.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '-')));
            return validHostName
                ? ReturnValidationResult(true, null)
                : ReturnValidationResult(false, string.Format("{0} is not a valid host name.", FieldName));
        }
    }
}
