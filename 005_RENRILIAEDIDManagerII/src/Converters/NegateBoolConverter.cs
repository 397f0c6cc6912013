/*
 * WPF converter that inverts a bound boolean for one-way bindings; a null source gives false
 * instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RENRILIA.EDIDManager.II.Converters
{
    public class NegateBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;
            // Any non-null value that is not a bool makes the cast throw InvalidCastException.
            if (value != null)
            {
                result = !(bool)value;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("NegateValueConverter cannot convert back (bug)!");
        }
    }
}
