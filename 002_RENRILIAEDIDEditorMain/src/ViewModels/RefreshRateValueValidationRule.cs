using System;
using System.Globalization;
using System.Windows.Controls;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	/// <summary>
	/// Validation rule for Frequency value. The refresh rate must be greater than zero and less than 241
	/// </summary>
	public class RefreshRateValueValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			float hrzFrequencyValue;
			if(float.TryParse(value.ToString(), out hrzFrequencyValue) && Math.Round(hrzFrequencyValue, 5) > 0 && Math.Round(hrzFrequencyValue, 5) < 241)
			{
				return new ValidationResult(true, null);
			}

			return new ValidationResult(false, ResourceManagerService.Instance.GetResourceString("Fixed_CvtBetween1&240"));
		}
	}
}
