/*
 * Copies an observable list of points into a new PointCollection for a binding, and gives nothing
 * back in the other direction.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.Graphs
{
    public class PointCollectionConverter : IValueConverter
    {
        #region IValueConverter Interface Member Functions
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test is exact, so a class derived from ObservableCollection<Point>, a null
            // value or any target type other than PointCollection all fall through to null.
            if ((value != null) && (value.GetType() == typeof(ObservableCollection<Point>)) && (targetType == typeof(PointCollection)))
            {
                var strip_points = new PointCollection();
                foreach (Point item in value as ObservableCollection<Point>)
                {
                    strip_points.Add(item);
                }

                return strip_points;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion IValueConverter Interface Member Functions
    }
}
