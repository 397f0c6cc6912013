/*
 * A nullable-double spin box: steps by Increment within Minimum and Maximum, reads typed text in
 * the control's culture (as a percentage when FormatString holds "P"), and keeps or clamps a value
 * out of range according to OutOfRangeBehavior.
 */
namespace Lanterex.Windows.Controls
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Input;
    using Lanterex.Windows.Controls.Primitives;

    public class DoubleUpDown : NumericUpDown<double?>
    {
        static DoubleUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(typeof(DoubleUpDown)));
            // A null Value does not step by Increment on the first increase or decrease; it jumps
            // to this DefaultValue of 0 (see OnIncrement and OnDecrement).
            DefaultValueProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(0d));
            IncrementProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(1d));
            // With these default bounds, only infinities fall outside the range. NaN passes
            // IsInRange, because both of its comparisons are false.
            MaximumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MaxValue));
            MinimumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MinValue));
        }

        /// <summary>
        /// A null or in-range value passes through. Under Wrap, a value below Minimum becomes
        /// Minimum and any other out-of-range value becomes Maximum. AcceptNewValue keeps the new
        /// value, and any other behaviour keeps oldValue. Example with Minimum 0, Maximum 10, old 9
        /// and new 12: Wrap gives 10, AcceptNewValue gives 12, the rest give 9.
        /// </summary>
        protected override double? CoerceValue(double? oldValue, double? newValue)
        {
            if (newValue == null || IsInRange(newValue))
                return newValue;

            if (OutOfRangeBehavior == OutOfRangeBehavior.Wrap)
                return newValue < Minimum ? Minimum : Maximum;
            if (OutOfRangeBehavior == OutOfRangeBehavior.AcceptNewValue)
                return newValue;
            return oldValue;
        }

        protected override void OnIncrement()
        {
            // The sum is coerced rather than assigned directly. With Maximum 10 and Wrap, 9.5 + 1
            // sets 10.
            Value = Value.HasValue ? CoerceValue(Value, Value + Increment) : DefaultValue;
        }

        protected override void OnDecrement()
        {
            Value = Value.HasValue ? CoerceValue(Value, Value - Increment) : DefaultValue;
        }

        protected override string ConvertValueToText()
        {
            return Value == null ? string.Empty : Value.Value.ToString(FormatString, CultureInfo);
        }

        /// <summary>
        /// Empty text clears Value. Text that parses still goes through CoerceValue. Text that
        /// throws while parsing is replaced by the current Value's formatted text, and Value stays
        /// as it was.
        /// </summary>
        protected override double? ConvertTextToValue(string txtOldValue, string txtNewValue)
        {
            if (string.IsNullOrEmpty(txtNewValue))
                return null;

            try
            {
                return CoerceValue(Value, Parse(txtNewValue));
            }
            catch
            {
                Text = ConvertValueToText();
                return Value;
            }
        }

        protected override void SetValidSpinDirection()
        {
            // A null Value allows both directions, so the first spin can set DefaultValue. A Value
            // equal to Maximum loses Increase, and one equal to Minimum loses Decrease.
            var directions = ValidSpinDirections.None;
            if (Value == null || Value < Maximum)
                directions |= ValidSpinDirections.Increase;
            if (Value == null || Value > Minimum)
                directions |= ValidSpinDirections.Decrease;
            if (Spinner != null)
                Spinner.ValidSpinDirection = directions;
        }

        /// <summary>
        /// A rejected value falls back to oldValue only when oldValue is null or in range;
        /// otherwise the out-of-range newValue is left standing. CoerceValue has no such check.
        /// </summary>
        protected override void ValidateValue(double? oldValue, double? newValue)
        {
            if (newValue == null || IsInRange(newValue) || OutOfRangeBehavior == OutOfRangeBehavior.AcceptNewValue)
                return;

            if (OutOfRangeBehavior == OutOfRangeBehavior.Wrap)
                Value = newValue < Minimum ? Minimum : Maximum;
            else if (oldValue == null || IsInRange(oldValue))
                Value = oldValue;
        }

        protected override void OnPreviewMouseLeftDecreaseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled keeps the spinner from stepping past the bound. A null
            // Value compares false here, so the press goes through.
            if (Value <= Minimum)
                e.Handled = true;
        }

        protected override void OnPreviewMouseLeftIncreaseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Value >= Maximum)
                e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || IsReadOnly || !AllowSpin)
                return;

            if (e.Key == Key.Up)
            {
                // This is written negated so that a null Value, for which the comparison is false,
                // still increments to DefaultValue. The key is marked handled even when no step is
                // taken.
                if (!(Value >= Maximum))
                    OnIncrement();
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                if (!(Value <= Minimum))
                    OnDecrement();
                e.Handled = true;
            }
            else if (e.Key == Key.Return && TextBox != null)
            {
                // Return pushes the typed text through the Text binding at once instead of waiting
                // for the binding's usual trigger, then selects it all for the next entry.
                var expression = TextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                if (expression != null)
                    expression.UpdateSource();
                TextBox.SelectAll();
            }
        }

        private double Parse(string text)
        {
            // Any "P" anywhere in FormatString switches to percent parsing, in the same
            // CultureInfo that ConvertValueToText formats with.
            return FormatString.Contains("P") ? (double)ParsePercent(text, CultureInfo) : ParseDouble(text, CultureInfo);
        }

        private bool IsInRange(double? value)
        {
            // The negated comparisons make null and NaN count as in range.
            return !(value < Minimum) && !(value > Maximum);
        }
    }
}
