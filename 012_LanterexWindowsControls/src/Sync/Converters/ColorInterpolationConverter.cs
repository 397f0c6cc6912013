/*
 * Blends two colours for a MultiBinding. Given two Color values and a double weight, each scRGB
 * channel, alpha included, moves from the first colour toward the second by that weight. Any other
 * count or type of inputs makes the converter return DependencyProperty.UnsetValue, and converting
 * back is not supported.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Converter that interpolates a color's value between a start value and end value.  Returns a new color instance
    /// of the interpolated color.
    /// </summary>
    /// <example>
    /// Red (1st input value), White (2nd input value), .5 (3rd input value) would output a Pink color.
    /// </example>
    public class ColorInterpolationConverter : IMultiValueConverter
    {
        #region Methods

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it
        /// propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding engine that no value was produced, so the binding falls
            // back instead of receiving a colour.
            if (!IsValidContent(values))
            {
                return DependencyProperty.UnsetValue;
            }

            var firstColor = (Color) values[0];
            var secondColor = (Color) values[1];
            var multiplier = (double) values[2];
            // FromScRgb takes alpha first, then red, green and blue, the same order in which the
            // channels are interpolated here.
            return Color.FromScRgb(
                Interpolate(firstColor.ScA, secondColor.ScA, multiplier),
                Interpolate(firstColor.ScR, secondColor.ScR, multiplier),
                Interpolate(firstColor.ScG, secondColor.ScG, multiplier),
                Interpolate(firstColor.ScB, secondColor.ScB, multiplier)
            );
        }

        /// <summary>
        /// Linear interpolation: a multiplier of 0 returns baseVal and 1 returns targetVal. Values
        /// outside 0..1 are not clamped, so they extrapolate. Example: baseVal 0.2, targetVal 1.0
        /// and multiplier 0.5 give 0.2 + 0.8 * 0.5 = 0.6.
        /// </summary>
        private static float Interpolate(float baseVal, float targetVal, double multiplier) =>
            (float) (baseVal + ((targetVal - baseVal) * multiplier));

        /// <summary>
        /// The weight must be boxed as a double. An int or float weight fails the is-double test,
        /// and the result is UnsetValue.
        /// </summary>
        private static bool IsValidContent(object[] values) =>
            values != null &&
            values.Length == 3 &&
            values[0] is Color &&
            values[1] is Color &&
            values[2] is double;

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="NotSupportedException">ColorInterpolationConverter is a one-way converter</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("ColorInterpolationConverter is a one-way converter");

        #endregion

        #endregion
    }
}
