/*
 * Exposes the colour of a solid brush to bindings that need a Color; any other brush or a null
 * value gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.Graphs
{
    public class BrushToColorConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueInBrush = value as SolidColorBrush;
            if (valueInBrush != null)
            {
                return valueInBrush.Color;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings work, since converting back always throws.
            throw new NotSupportedException();
        }
        #endregion Methods
    }
}
