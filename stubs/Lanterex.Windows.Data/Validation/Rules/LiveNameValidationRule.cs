// Stand-in for the maker's Lanterex.Windows.Data library: a name whose length lies within an
// inclusive range and that holds only printable ASCII characters.
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace Lanterex.Windows.Data.Validation.Rules
{
    public class LiveNameValidationRule : ValidationRuleBase
    {
        public LiveNameValidationRule(string fieldName, uint minLength, uint maxLength)
        {
            FieldName = fieldName;
            MinLength = minLength;
            MaxLength = maxLength;
        }

        public string FieldName { get; private set; }

        public uint MinLength { get; private set; }

        public uint MaxLength { get; private set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var text = value == null ? string.Empty : value.ToString();
            if (text.Length < MinLength || text.Length > MaxLength)
                return ReturnValidationResult(false, MinLength == MaxLength
                    ? string.Format("{0} must be {1} characters long.", FieldName, MinLength)
                    : string.Format("{0} must be {1} to {2} characters long.", FieldName, MinLength, MaxLength));
            if (text.Any(c => c < ' ' || c > '~'))
                return ReturnValidationResult(false, string.Format("{0} may hold only printable ASCII characters.", FieldName));
            return ReturnValidationResult(true, null);
        }
    }
}
