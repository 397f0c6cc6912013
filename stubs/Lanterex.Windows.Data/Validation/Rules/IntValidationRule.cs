// Stand-in for the maker's Lanterex.Windows.Data library: a whole number within an inclusive range.
using System.Globalization;
using System.Windows.Controls;

namespace Lanterex.Windows.Data.Validation.Rules
{
    public class IntValidationRule : ValidationRuleBase
    {
        public IntValidationRule(int minValue, int maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int number;
            if (value == null || !int.TryParse(value.ToString(), NumberStyles.Integer, cultureInfo, out number))
                return ReturnValidationResult(false, "Enter a whole number.");
            if (number < MinValue || number > MaxValue)
                return ReturnValidationResult(false, string.Format("Enter a number from {0} to {1}.", MinValue, MaxValue));
            return ReturnValidationResult(true, null);
        }
    }
}
