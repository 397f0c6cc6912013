// Stand-in for the maker's Lanterex.Windows.Data library: its converters' namespace, which views
// and view models import; true shows the element, false collapses it.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lanterex.Windows.Data.Conversion
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
