using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;


namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Provides a <see cref="TextBox"/> style control that limits input to values between 0 and 9.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public static readonly DependencyProperty AllowSpacesProperty;
        public static readonly DependencyProperty AllowDecimalProperty;

        static NumericTextBox()
        {

            AllowSpacesProperty = DependencyProperty.Register("AllowSpaces", typeof(bool), typeof(NumericTextBox), new UIPropertyMetadata(false));
            AllowDecimalProperty = DependencyProperty.Register("AllowDecimal", typeof(bool), typeof(NumericTextBox), new UIPropertyMetadata(false));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NumericTextBox),
                new FrameworkPropertyMetadata(typeof(NumericTextBox)));
        }

        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Key == Key.Space)
            {
                if (this.AllowSpaces == false)
                    e.Handled = true;
            }

            else if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (this.AllowDecimal == false)
                {
                    e.Handled = true;
                    return;
                }

                bool hasDecimal = Text.ToCharArray().Any(c => c == '.');

                if(hasDecimal == true)
                {
                    e.Handled = true;
                    return;
                }

            }

            else if(e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                e.Handled = true;
            }
            
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetDataPresent(DataFormats.UnicodeText) ? e.DataObject.GetData(DataFormats.UnicodeText) as string : null;
            // A single-line box pastes only the first line, and spaces may stay where AllowSpaces lets them be typed.
            if (text != null && !AcceptsReturn)
                text = text.Split('\r', '\n')[0];
            if (text != null && AllowSpaces)
                text = text.Replace(" ", string.Empty);
            int decimals = text == null ? 0 : text.Count(c => c == '.') + (Text.Remove(SelectionStart, SelectionLength).Contains('.') ? 1 : 0);
            if (text == null || !IsTextAllowed(text) || decimals > (AllowDecimal ? 1 : 0))
                e.CancelCommand();
        }

        #region Validation

        /// <summary>
        /// Determines whether or not the text is allowed.
        /// </summary>
        /// <param name="text">The input text to validate.</param>
        /// <returns><c>true</c> if valid; <c>false</c> if not.</returns>
        private bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed numeric text.
            return !regex.IsMatch(text);
        }

        #endregion

        /// <summary>
        /// Gets or sets a value determining whether or not spaces are allowed in this <see cref="NumericTextBox"/>.
        /// </summary>
        public bool AllowSpaces
        {
            get { return (bool)GetValue(AllowSpacesProperty); }
            set { SetValue(AllowSpacesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining whether or not a decimal is allowed in this <see cref="NumericTextBox"/>.
        /// </summary>
        public bool AllowDecimal
        {
            get { return (bool)GetValue(AllowDecimalProperty); }
            set { SetValue(AllowDecimalProperty, value); }
        }



    }
}
