namespace Lanterex.Windows.Controls.Rules
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Provides validation rules for the ColorTextBox control.
    /// </summary>
    public class ColorTextBoxValidationRule : ValidationRule
    {
        /// <summary>
        /// Validates the specified color text.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string colorText = (value as string).Replace(" ", String.Empty);

            if (String.IsNullOrEmpty(colorText))
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_StringCannotBeEmpty);
            }

            if (IsHexString(colorText))
            {
                return CheckHexString(colorText, cultureInfo);
            }

            return CheckRgbString(colorText);
        }

        /// <summary>
        /// Confirms whether a hex string is valid or not.
        /// </summary>
        public static bool IsHexStringValid(string value, CultureInfo cultureInfo)
        {
            return CheckHexString(value.Replace(" ", String.Empty), cultureInfo).IsValid;
        }

        /// <summary>
        /// Confirms whether an RGB string is valid or not.
        /// </summary>
        public static bool IsRgbStringValid(string value, CultureInfo cultureInfo)
        {
            return CheckRgbString(value.Replace(" ", String.Empty)).IsValid;
        }

        /// <summary>
        /// Confirms this is a hex string or not.
        /// </summary>
        public static bool IsHexString(string value)
        {
            return value.Replace(" ", String.Empty).StartsWith("#");
        }

        #region Private Hex Validation

        /// <summary>
        /// Verifies that the hex color string is valid.
        /// </summary>
        private static ValidationResult CheckHexString(string value, CultureInfo cultureInfo)
        {
            // Verify the hex string is in a valid order
            // 0 = #
            // 1-2 = A (optional)
            // 3-4 = R
            // 5-6 = G
            // 7-8 = B

            // Validate the text length is valid
            if (value.Length != 4 && value.Length != 5 && value.Length != 7 && value.Length != 9)
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_InvalidHexLength);
            }

            // Validate the first character is the hash
            if (!IsHexString(value))
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_HexMustStartWithHash);
            }

            // Shorthand forms
            if (value.Length == 4)
            {
                // Validate the R
                if (!CheckShortHexByte(value.Substring(1, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexR);
                }

                // Validate the G
                if (!CheckShortHexByte(value.Substring(2, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexG);
                }

                // Validate the B
                if (!CheckShortHexByte(value.Substring(3, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexB);
                }
            }
            else if (value.Length == 5)
            {
                // Validate the A
                if (!CheckShortHexByte(value.Substring(1, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexA);
                }

                // Validate the R
                if (!CheckShortHexByte(value.Substring(2, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexR);
                }

                // Validate the G
                if (!CheckShortHexByte(value.Substring(3, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexG);
                }

                // Validate the B
                if (!CheckShortHexByte(value.Substring(4, 1), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_ShortCut_BadHexB);
                }
            }
            else if (value.Length == 7)
            {
                // Validate the R
                if (!CheckHexByte(value.Substring(1, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexR);
                }

                // Validate the G
                if (!CheckHexByte(value.Substring(3, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexG);
                }

                // Validate the B
                if (!CheckHexByte(value.Substring(5, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexB);
                }
            }
            else
            {
                // Validate the A
                if (!CheckHexByte(value.Substring(1, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexA);
                }

                // Validate the R
                if (!CheckHexByte(value.Substring(3, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexR);
                }

                // Validate the G
                if (!CheckHexByte(value.Substring(5, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexG);
                }

                // Validate the B
                if (!CheckHexByte(value.Substring(7, 2), cultureInfo))
                {
                    return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadHexB);
                }
            }

            // No issues found - color string is valid
            return new ValidationResult(true, null);
        }

        /// <summary>
        /// Checks a short hex byte string for validity.
        /// </summary>
        private static bool CheckShortHexByte(string hexChar, CultureInfo cultureInfo)
        {
            return CheckHexByte(hexChar + hexChar, cultureInfo);
        }

        /// <summary>
        /// Checks a hex byte string for validity.
        /// </summary>
        private static bool CheckHexByte(string hexByte, CultureInfo cultureInfo)
        {
            int intValue = 0;
            return Int32.TryParse(hexByte, NumberStyles.HexNumber, cultureInfo, out intValue);
        }

        #endregion

        #region Private RGB Validation

        /// <summary>
        /// Verifies that the RGB string is valid.
        /// </summary>
        private static ValidationResult CheckRgbString(string value)
        {
            // Verify the RGB string is in a valid order
            // 0-2 = R
            // 3 = ,
            // 4-6 = G
            // 7 = ,
            // 8-10 = B

            string[] bytes = value.Split(',');

            // Validate all three colors exist
            if (bytes.Count() != 3)
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadRgbCommas);
            }

            // Validate the R
            if (!CheckRgbByte(bytes[0]))
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadRgbR);
            }

            // Validate the G
            if (!CheckRgbByte(bytes[1]))
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadRgbG);
            }

            // Validate the B
            if (!CheckRgbByte(bytes[2]))
            {
                return new ValidationResult(false, Properties.Resources.ColorStringValidation_BadRgbB);
            }

            // No issues found - color string is valid
            return new ValidationResult(true, null);
        }

        /// <summary>
        /// Checks an RGB byte string for validity.
        /// </summary>
        private static bool CheckRgbByte(string rgbByte)
        {
            int intValue = 0;

            if (!Int32.TryParse(rgbByte, out intValue))
            {
                return false;
            }

            if (intValue < 0 || intValue > 255)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
