using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
 
namespace RENRILIA.EDIDEditor.Main.Converters
{
    /// <summary>
    /// Converts a collection to a visibility value.  Collections with no members are collapsed.
    /// Used for hiding GUI elements which are not supposed to be shown, e.g. infobox
    /// </summary>
    internal class CollectionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ObservableCollection<string> collection = value as ObservableCollection<string>;
            if (collection != null)
            {
                return collection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
