using System.Globalization;
using System.Windows.Controls;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	/// <summary>
    /// Validation rule for ActiveTime value. If Reduced Blanking mode is selected via CVT Calculator (VESA-DMT v1.0, rev 13 Appendix 8)
    /// the horizontal active must be divisible by 8.
    /// </summary>
	public class HActiveValueValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			int hActiveValue;
			if(int.TryParse(value.ToString(), out hActiveValue) && (hActiveValue % 8) == 0)
			{
				return new ValidationResult(true, null);
			}

			return new ValidationResult(false, ResourceManagerService.Instance.GetResourceString("Fixed_CvtDivisibleBy8"));
		}
	}
}
