/*
 * A nullable-int spin box built on NumericUpDown<int?>. The static constructor sets the defaults:
 * start at 0, step by 1, span the full Int32 range, and decline out-of-range input. Typed text
 * goes through ConvertTextToValue, which parses it and passes the result to CoerceValue, while
 * ConvertValueToText formats the value back for display. Arrow keys and spinner buttons step
 * through OnIncrement and OnDecrement. The key and mouse handlers, together with
 * SetValidSpinDirection, stop steps at the bounds, and ValidateValue then keeps or restores the
 * value according to OutOfRangeBehavior.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using System.Globalization;
using Lanterex.Windows.Controls.Core;
using Lanterex.Windows.Controls.Primitives;

namespace Lanterex.Windows.Controls
{

	/// <summary>
	///     Represents a control with a text box and spinner buttons that allows users to select discrete values.
	///     The values are nullable Int32s.
	/// </summary>
	public  class IntegerUpDown : NumericUpDown<int?>
    {


        #region Overrides

        static IntegerUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerUpDown),
				new FrameworkPropertyMetadata(typeof(IntegerUpDown)));

			DefaultValueProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(0));
			IncrementProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(1));
			MaximumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(Int32.MaxValue));
			MinimumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(Int32.MinValue));
            OutOfRangeBehaviorProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(OutOfRangeBehavior.DeclineNewValue));
		}

		/// <summary>
		/// Under Wrap, an out-of-range value is clamped to the nearest bound: with bounds 0..10, 15
		/// becomes 10 and -3 becomes 0. Under either Decline mode, the previous value is kept
		/// instead. A null value or a null bound skips the check.
		/// </summary>
		protected override int? CoerceValue(int? oldValue, int? newValue)
		{
			if (OutOfRangeBehavior == OutOfRangeBehavior.Wrap)
			{
				if (newValue < Minimum && newValue != null && Minimum != null)
				{
					return Minimum;
				}

				if (newValue > Maximum && newValue != null && Maximum != null)
				{
					return Maximum;
				}
				return (newValue);
			}

			if (OutOfRangeBehavior == OutOfRangeBehavior.DeclineNewValue ||
				OutOfRangeBehavior == OutOfRangeBehavior.DeclineNewValueClearNullValue)
			{
				if ((newValue < Minimum && newValue != null && Minimum != null) ||
					(newValue > Maximum && newValue != null && Maximum != null))
				{
					return oldValue;
				}
			}
			return (newValue);
		}

		protected override void OnIncrement()
		{
			// A null Value takes DefaultValue on the first step rather than adding Increment to
			// nothing.
			if (Value.HasValue)
				Value = (Value + Increment);
			else
				Value = DefaultValue;
		}

		protected override void OnDecrement()
		{
			if (Value.HasValue)
				Value = (Value - Increment);
			else
				Value = DefaultValue;
		}

		/// <summary>
		/// An empty new text yields null. An empty old text is read as "0", so parsing the old
		/// value never fails on it.
		/// </summary>
		protected override int? ConvertTextToValue(string txtOldValue, string txtNewValue)
		{
			int? result = null;
            int? oldvalue = null;

			//exit if string empty
			if (string.IsNullOrEmpty(txtNewValue))
				return result;
            if (string.IsNullOrEmpty(txtOldValue))
                txtOldValue = "0";

			try
			{
                // Both texts use the percent parser when FormatString contains "P", and
                // decimal.ToInt32 truncates its result toward zero.
                oldvalue = FormatString.Contains("P") ? decimal.ToInt32(ParsePercent(txtOldValue, CultureInfo)) : ParseInt(txtOldValue,CultureInfo);
 
                result = FormatString.Contains("P") ? decimal.ToInt32(ParsePercent(txtNewValue, CultureInfo)) : ParseInt(txtNewValue,CultureInfo);
               
				// The old value is parsed only so that CoerceValue has something to fall back to
				// when the new value is out of range.
				result = CoerceValue(oldvalue, result);
			}
            catch
            {
                // On a parse failure the text is rewritten from the current Value, and that Value
                // is returned unchanged.
                Text = ConvertValueToText();
                return Value;
            }

			return result;
		}

        protected override string ConvertValueToText()
        {
            return Value == null ? string.Empty : Value.Value.ToString(FormatString, CultureInfo);
        }

        protected override void SetValidSpinDirection()
        {
            // A null Value allows both directions, because a step from null sets DefaultValue. A
            // null bound compares false, so it blocks that direction.
            ValidSpinDirections validDirections = ValidSpinDirections.None;

            if (Value < Maximum || Value == null)
                validDirections = validDirections | ValidSpinDirections.Increase;
            if (Value > Minimum || Value == null)
                validDirections = validDirections | ValidSpinDirections.Decrease;

            if (Spinner != null)
                Spinner.ValidSpinDirection = validDirections;
        }

		protected override void ValidateValue(int? oldValue, int? newValue)
		{
			// Under Wrap, a non-null value is stored as is, since CoerceValue has already clamped
			// it. A null value brings back the old value only if that value was in range.
			if (OutOfRangeBehavior == OutOfRangeBehavior.Wrap)
			{
				if (newValue != null)
				{
					SetValue(ValueProperty, newValue);
					return;
				}

				if (Value == null && oldValue != null && oldValue >= Minimum && oldValue <= Maximum)
				{
					Value = oldValue;
				}
			}
			else if (OutOfRangeBehavior == OutOfRangeBehavior.DeclineNewValue)
			{
				if (newValue != null)
				{
					ValidateValue_RestoreOldValueIfNewValueOutOfRange(oldValue, newValue);
					return;
				}

				if (Value == null && oldValue != null && oldValue >= Minimum && oldValue <= Maximum)
				{
					Value = oldValue;
				}
			}
            else if (OutOfRangeBehavior == OutOfRangeBehavior.DeclineNewValueClearNullValue && newValue != null)
				ValidateValue_RestoreOldValueIfNewValueOutOfRange(oldValue, newValue);
		}

		private void ValidateValue_RestoreOldValueIfNewValueOutOfRange(int? oldValue, int? newValue)
		{
			// The old value is restored only when it is itself within range; otherwise the
			// out-of-range value stays.
			if ((newValue < Minimum && newValue != null && Minimum != null) ||
			    (newValue > Maximum && newValue != null && Maximum != null))
			{
				if (oldValue != null && oldValue >= Minimum && oldValue <= Maximum)
				{
					Value = oldValue;
				}
			}
		}

        protected override void OnPreviewMouseLeftDecreaseButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Marking the press handled at or below Minimum keeps it from reaching the spinner.
			if (Value  <= Minimum)
			{
				e.Handled = true;
			}
		}

        protected override void OnPreviewMouseLeftIncreaseButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (Value  >= Maximum)
			{
				e.Handled = true;
			}
		}

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
          // A read-only box ignores every key, including navigation and spin keys.
          if (IsReadOnly)
          { return;}

            // The base handler runs first, and any key it marks handled is not examined here.
            base.OnPreviewKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            switch (e.Key)
            {
                // Up and Down are always marked handled, so the caret never moves. At a bound no
                // step is taken.
                case Key.Up:
                    if (AllowSpin)
                    {
                        if (Value >= Maximum)
                        {
                            e.Handled = true;
                            return;
                        }
                        OnIncrement();
                    }
                    e.Handled = true;
                    break;

                case Key.Down:
                    if (AllowSpin)
                    {
                        if (Value <= Minimum)
                        {
                            e.Handled = true;
                            return;
                        }
                        OnDecrement();
                    }
                    e.Handled = true;
                    break;

                case Key.End:
                    if (TextBox != null)
                        TextBox.SelectionStart = ProtectedTextBox.Text.Length;
                    break;

                case Key.Home:
                    if (TextBox != null)
                        TextBox.SelectionStart = 0;
                    break;
                case Key.Subtract: // could be the '-' key so we need to ignore it 
                case Key.OemMinus:
                    
                        // Minus is rejected outright when Minimum is 0 or more. Otherwise it is
                        // accepted when the whole text is selected and will be replaced. Without
                        // such a selection it is accepted only at caret 0 with no '-' already
                        // present: "12" with the caret at 0 accepts it, but "-12" does not.
                        if (Minimum >= 0)
                        {
                            e.Handled = true;
                            return;
                        }
                        if ((TextBox != null && TextBox.SelectionLength != TextBox.Text.Length))
                            if (TextBox.CaretIndex != 0)
                            {
                                e.Handled = true;
                                return;
                            }
                            else if (TextBox.Text.IndexOf('-') >= 0)
                            {
                                e.Handled = true;
                            }
                    
                    break;

                case Key.Tab: // This is here to handle shift+tab situation
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && TextBox != null)
                    {
                        TextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    }
                    break;

                // Enter pushes the typed text to the binding source at once and then selects
                // everything for the next entry.
                case Key.Return:
                    var expression = BindingOperations.GetBindingExpression(TextBox, TextBox.TextProperty);
                    if (expression != null)
                        expression.UpdateSource();
                    if (TextBox != null )
                        TextBox.SelectAll();
                    break;
                case Key.Back:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                    break;
                default:
                    // Keys not matched above are blocked unless they are top-row or numpad digits.
                    // Back, Left, Right and Delete passed through earlier.
                    if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
                        e.Handled = true;
                    
                    break;
            }
            // After the switch, any key whose character is above 127 is blocked, whatever case it
            // matched.
            if (KeyboardInput.GetCharFromKey(e.Key) > 127)
            { e.Handled = true; }
        }

		#endregion //Overrides
    }
}
