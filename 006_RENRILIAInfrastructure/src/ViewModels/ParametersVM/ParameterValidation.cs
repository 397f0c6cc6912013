/*
 * Checks a value in a fixed order: first the characters of its text form, then each non-null
 * validation rule in list order. The first failure stores its message and returns false; when
 * everything passes the message is cleared and true is returned. The value is read again through
 * the delegate on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace RENRILIA.Infrastructure.ViewModels.ParametersVM
{
    /// <summary>
    /// The checks of a parameter's value: characters it may not hold and the validation rules it must pass.
    /// </summary>
    public class ParameterValidation
    {
        private readonly Func<object> _value;

        public ParameterValidation(Func<object> value)
        {
            _value = value;
        }

        public List<ValidationRule> Rules { get; } = new List<ValidationRule>();

        public char[] InvalidCharacters { get; set; }

        public string CustomInvalidCharMessage { get; set; }

        /// <summary>The message of the last failed check, or null.</summary>
        public string ErrorMessage { get; private set; }

        public bool? Validate()
        {
            var value = _value();
            // The current culture gives the text form, so 1.5 may become "1,5". A null value
            // becomes empty text and passes the character check.
            var text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            if (InvalidCharacters != null && text.IndexOfAny(InvalidCharacters) >= 0)
            {
                // The custom message may be null, so a failure can leave ErrorMessage null.
                ErrorMessage = CustomInvalidCharMessage;
                return false;
            }
            foreach (var rule in Rules.Where(r => r != null))
            {
                // Rules get an empty string in place of a null value.
                var result = rule.Validate(value ?? string.Empty, CultureInfo.CurrentCulture);
                if (!result.IsValid)
                {
                    // Error content that is null becomes an empty string.
                    ErrorMessage = Convert.ToString(result.ErrorContent);
                    return false;
                }
            }
            ErrorMessage = null;
            return true;
        }
    }
}
