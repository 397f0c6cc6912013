/*
 * WPF converter that hides the target when the bound value is non-null and shows it when null,
 * returning the visibility names as strings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RENRILIA.EDIDManager.II.Converters
{
	class NegateVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value != null ? 
				"Collapsed" 
				: "Visible";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
