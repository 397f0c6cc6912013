/*
 * Validates bound WPF input as a number within an inclusive range and returns a localized message
 * for values that cannot be parsed or fall out of range.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using RENRILIA.EDIDEditor.Main.Properties;
using Lanterex.Windows.Data.Validation.Rules;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class DoubleValidationRule : ValidationRuleBase
    {
        public DoubleValidationRule(double minValue, double maxValue)
            : this(minValue, maxValue, string.Empty)
        {
        }

        private readonly string _customMessage = string.Empty;

        /// <summary>
        /// A null or empty message leaves the stored message as string.Empty.
        /// </summary>
        public DoubleValidationRule(double minValue, double maxValue, string customMessage)
        {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            if (!string.IsNullOrEmpty(customMessage))
                this._customMessage = customMessage;
        }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
                throw new ArgumentNullException("value", "value should never be null");

            // Set again on every call so the base class reports the message given at construction.
            this.CustomMessage = this._customMessage;

            double d = 0.0;
            // Parses the value's string form with the current culture, not the cultureInfo
            // argument.
            if (!double.TryParse(value.ToString(), out d))
            {
                return this.ReturnValidationResult(false, Resources.Fixed_InvalidValueType);
            }

            // Both bounds are inclusive: with 0 and 10, "10" passes and "10.5" fails with the
            // range message.
            if ((d < this.MinValue) || (d > this.MaxValue))
            {
                return this.ReturnValidationResult(false, String.Format(Resources.Fixed_OutOfRange, this.MinValue, this.MaxValue));
            }

            return this.ReturnValidationResult(true, null);
        }
    }
}
