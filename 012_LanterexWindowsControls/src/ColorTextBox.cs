/*
 * A LiveTextBox that edits a WPF Color as text and keeps SelectedColor and the shown text in step.
 * Typed text is validated and parsed on Enter or on losing focus. Hex input sets DisplayHexOverRgb
 * to true and "r, g, b" input sets it to false, and then the parsed colour goes to SelectedColor.
 * Changes to SelectedColor or DisplayHexOverRgb rebuild ColorString, whose change callback writes
 * Text, so the box shows the colour in the current format. ShowAlphaOptions decides whether hex
 * strings carry an alpha channel and whether typed alpha is kept.
 */
using Lanterex.Windows.Controls.Properties;
using Lanterex.Windows.Controls.Rules;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;


namespace Lanterex.Windows.Controls
{
    public class ColorTextBox : LiveTextBox
    {
        public ColorTextBox()
        {
            ValidationScheme = ValidationScheme.None;
            // The list holds lowercase g to z and most punctuation, but not digits, a to f, '#',
            // ',' or space, which leaves room for hex input and comma-separated decimal input.
            InvalidCharacters = new List<char>("\"!£:;$%^&*()_-+={}[]'@~?/>.<|\\`¬ghijklmnopqrstuvwxyz").ToArray();
            ValidationRules = new List<System.Windows.Controls.ValidationRule>
            {
                new ColorTextBoxValidationRule()
            };
        }
        #region Properties
        public static readonly DependencyProperty ShowAlphaOptionsProperty = DependencyProperty.Register(
             "ShowAlphaOptions", typeof(bool), typeof(ColorTextBox), new UIPropertyMetadata(true, ShowAlphaPropertyChanged));

        public bool ShowAlphaOptions
        {
            get { return (bool)GetValue(ShowAlphaOptionsProperty); }
            set { SetValue(ShowAlphaOptionsProperty, value); }
        }

        /// <summary>
        /// This property binds two-way by default, so a binding gets parsed colours pushed back to
        /// its source; the default colour is black.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorTextBox), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorPropertyChanged));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public static readonly DependencyProperty DisplayHexOverRgbProperty = DependencyProperty.Register(
            "DisplayHexOverRgb", typeof(bool), typeof(ColorTextBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDisplayHexOverRgbPropertyChanged));

        public bool DisplayHexOverRgb
        {
            get { return (bool)GetValue(DisplayHexOverRgbProperty); }
            set { SetValue(DisplayHexOverRgbProperty, value); }
        }

        /// <summary>
        /// ColorString is the formatted text of SelectedColor, and its change callback copies it
        /// into Text.
        /// </summary>
        public static readonly DependencyProperty ColorStringProperty = DependencyProperty.Register(
            "ColorString", typeof(string), typeof(ColorTextBox), new PropertyMetadata("#FF000000", onColorStringPropertyChanged));

        public string ColorString
        {
            get { return GetValue(ColorStringProperty).ToString(); }
            set { SetValue(ColorStringProperty, value); }
        }
        #endregion
        #region Protected and Private Overrides
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter commits the typed text; Escape throws away edits by restoring the last
                // formatted ColorString.
                case Key.Return:
                    UpdateColorFromString();
                    break;
                case Key.Escape:
                    Text = ColorString;
                    break;
            }

            base.OnKeyDown(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            UpdateColorFromString();

            base.OnLostFocus(e);
        }

        private static void ShowAlphaPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorTextBox = d as ColorTextBox;
            if (colorTextBox != null)
            {
                colorTextBox.ShowAlphaOptionsChanged();
            }
        }

        /// <summary>
        /// Rebuilding the string and then parsing it again applies the alpha rule to SelectedColor
        /// as well: turning alpha off turns #80FF0000 into #FF0000 in the text, which parses back
        /// with alpha 255.
        /// </summary>
        private void ShowAlphaOptionsChanged()
        {
            ColorString = GetColorString(SelectedColor);
            UpdateColorFromString();
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorTextBox = d as ColorTextBox;
            if (colorTextBox != null)
            {
                colorTextBox.OnSelectedColorChanged((Color)e.NewValue);
            }
        }

        private void OnSelectedColorChanged(Color newValue)
        {
            ColorString = GetColorString(newValue);
            // A colour set from outside replaces the text, so an error left over from earlier
            // typing is checked again against the new text.
            if (HasErrors)
                Validate();
        }

        private static void onColorStringPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorTextBox = d as ColorTextBox;
            if (colorTextBox != null)
            {
                colorTextBox.OnColorStringPropertyChanged((string)e.NewValue);
            }
        }

        /// <summary>
        /// This runs only when ColorString really changes; CheckAndUpdateCurrentText covers the
        /// case where it does not.
        /// </summary>
        private void OnColorStringPropertyChanged(string newValue)
        {
            Text = ColorString;
        }

        private static void OnDisplayHexOverRgbPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorTextBox = d as ColorTextBox;
            if (colorTextBox != null)
            {
                colorTextBox.OnDisplayHexOverRgbChanged();
            }
        }

        private void OnDisplayHexOverRgbChanged()
        {
            ColorString = GetColorString(SelectedColor);
        }

        private void UpdateColorFromString()
        {
            // Parsing runs only after validation passes; invalid text stays in the box and
            // SelectedColor keeps its old value.
            if (Validate())
            {
                UpdateSelectedColorFromString(Text);
            }
        }

        private void UpdateSelectedColorFromString(string newValue)
        {
            // Spaces are removed so that the displayed form "255, 0, 0" parses back, and "# FF 00
            // 00" becomes "#FF0000".
            var value = newValue.Replace(" ", "");
            if (ColorTextBoxValidationRule.IsHexString(value))
            {
                UpdateSelectedColorFromHexString(value);
            }
            else
            {
                UpdateSelectedColorFromRgbString(value);
            }

        }

        private void UpdateSelectedColorFromHexString(string value)
        {
            var newColor = ConvertHexStringToColor(value);

            // Set the display hex flag to TRUE so the color string gets updated with the correct format.
            SetCurrentValue(DisplayHexOverRgbProperty, true);
            // The flag is set before the colour, so both the text rewrite in
            // CheckAndUpdateCurrentText and the SelectedColor callback format the colour as hex.
            UpdateSelectedColor(newColor);
        }

        private Color ConvertHexStringToColor(string value)
        {
            // ColorConverter accepts #RGB, #ARGB, #RRGGBB and #AARRGGBB; forms without alpha come
            // back with alpha 255.
            var color = (Color)ColorConverter.ConvertFromString(value);
            if (ShowAlphaOptions)
            {
                return color;
            }
            // With alpha options hidden, any typed alpha is dropped, so #80FF0000 gives opaque
            // red.
            color.A = 255;
            return color;
        }

        private void UpdateSelectedColorFromRgbString(string value)
        {
            var values = value.Split(',');
            // Input that does not split into exactly three comma parts is ignored and leaves
            // SelectedColor unchanged.
            if (values.Length == 3)
            {
                // The RGB form carries no alpha, so the current alpha is kept when alpha options are shown, else 255.
                var newColor = Color.FromArgb(ShowAlphaOptions ? SelectedColor.A : (byte)255, GetRgbByte(values[0]), GetRgbByte(values[1]), GetRgbByte(values[2]));
                // Set the display hex flag to false, so the color string gets updated with the correct format.
                SetCurrentValue(DisplayHexOverRgbProperty, false);
                UpdateSelectedColor(newColor);
            }
        }

        /// <summary>
        /// SelectedColor still holds the old colour here. If the parsed colour differs, returning
        /// lets SelectedColor's change callback reformat the text. If it is equal, no callback will
        /// fire, so the text is tidied here: with SelectedColor red and RGB display, typed
        /// "255,0,0" is rewritten as "255, 0, 0".
        /// </summary>
        private void CheckAndUpdateCurrentText(Color newColor)
        {
            if (SelectedColor != newColor)
            {
                return;
            }

            var newColorString = GetColorString(newColor);
            if (Text != newColorString)
            {
                Text = newColorString;
            }
        }

        /// <summary>
        /// Throws ArgumentException when a part is not an integer, such as the empty middle part of
        /// "255,,0".
        /// </summary>
        private byte GetRgbByte(string mByte)
        {
            int intByte = 0;
            if (int.TryParse(mByte.Trim(), out intByte))
            {
                return (byte)intByte;
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ColorTextBox_InvalidByteException, mByte));
            }
        }

        private string GetColorString(Color newValue)
        {
            return DisplayHexOverRgb ? GetColorHexString(newValue) : GetColorRgbString(newValue);
        }

        private string GetColorRgbString(Color newValue)
        {
            // Red gives "255, 0, 0"; the spaces are stripped again when the text is parsed.
            return newValue.R + ", " + newValue.G + ", " + newValue.B;
        }

        private string GetColorHexString(Color newValue)
        {
            // Color.ToString gives #AARRGGBB, for example #FFFF0000 for red; without alpha the
            // same colour is #FF0000.
            return ShowAlphaOptions ? newValue.ToString() : "#" + newValue.R.ToString("X2") + newValue.G.ToString("X2") + newValue.B.ToString("X2");
        }

        private void UpdateSelectedColor(Color color)
        {
            CheckAndUpdateCurrentText(color);
            // SetCurrentValue keeps any binding on SelectedColor in place instead of replacing it
            // with a local value.
            SetCurrentValue(SelectedColorProperty, color);
        }

        #endregion
    }
}
