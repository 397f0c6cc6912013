// Stand-in for the maker's Lanterex.Windows.Data library: the base of its validation rules. A
// failed result carries the rule's CustomMessage when one is set, else the rule's own message.
using System.Windows.Controls;

namespace Lanterex.Windows.Data.Validation.Rules
{
    public abstract class ValidationRuleBase : ValidationRule
    {
        public string CustomMessage { get; set; }

        protected ValidationResult ReturnValidationResult(bool isValid, string errorMessage)
        {
            if (isValid)
                return ValidationResult.ValidResult;
            return new ValidationResult(false, string.IsNullOrEmpty(CustomMessage) ? errorMessage : CustomMessage);
        }
    }
}
