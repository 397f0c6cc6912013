using System;
using System.Globalization;
using System.Windows.Data;

namespace RENRILIA.EDIDManager.II.Converters
{
	public class CheckboxTooltipConverter : IValueConverter
	{
		/// <summary>
		/// Gets the tooltip to show for a checkbox that cannot be selected.
		/// </summary>
		/// <param name="value">Whether the checkbox can be selected.</param>
		/// <param name="targetType">The target property type.</param>
		/// <param name="parameter">The additional parameter, if any.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The tooltip text, or null when no tooltip is shown.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!System.Convert.ToBoolean(value))
			{
				return "Only inputs with the same video format can be selected at the same time for assignment.";
			}

			// If we haven't return, we don't want to show the tooltip.
			return null;
		}

		/// <summary>
		/// Method is not implemented.
		/// </summary>
		/// <exception cref="System.NotImplementedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
