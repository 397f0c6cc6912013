/*
 * A font size in a FontPicker list, shown in points and ordered by size; the picker's selected
 * size is in pixels (96 a inch, 72 points a inch).
 */
namespace Lanterex.Windows.Controls
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;

    internal class FontSizeListBoxItem : TextBlock, IComparable
    {
        public FontSizeListBoxItem(double sizeInPoints)
        {
            SizeInPoints = sizeInPoints;
            Text = sizeInPoints.ToString(CultureInfo.CurrentCulture);
        }

        public double SizeInPoints { get; private set; }

        public double SizeInPixels
        {
            get { return PointsToPixels(SizeInPoints); }
        }

        public static double PointsToPixels(double value)
        {
            return value * 96.0 / 72.0;
        }

        public static double PixelsToPoints(double value)
        {
            return value * 72.0 / 96.0;
        }

        public static bool FuzzyEqual(double a, double b)
        {
            return Math.Abs(a - b) < 0.01;
        }

        public int CompareTo(object obj)
        {
            var other = obj is FontSizeListBoxItem item ? item.SizeInPoints : Convert.ToDouble(obj, CultureInfo.CurrentCulture);
            return FuzzyEqual(SizeInPoints, other) ? 0 : SizeInPoints.CompareTo(other);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
