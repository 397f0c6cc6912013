/*
 * Divides two operands for MathConverter, either of which may be a Thickness. Two thicknesses
 * divide side by side. A number on the right divides every side, while a number on the left is
 * divided by every side. The '/' operator has precedence 2, the same as multiplication.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Math operation to evaluate two values divided
    /// </summary>
    public class DivideOperation : IMathOperation
    {
        #region Methods

        #region Implementation of IMathOperation

        /// <summary>
        /// Evaluate the math expression between the two (or more) values
        /// </summary>
        /// <param name="first">First value</param>
        /// <param name="second">Second value</param>
        /// <returns>
        /// The result of evaluating the math operation
        /// </returns>
        public object Evaluate(object first, object second)
        {
            // GetType throws NullReferenceException on a null operand before any conversion runs.
            var firstType = first.GetType();
            var secondType = second.GetType();
            if (firstType == typeof(Thickness) && secondType == typeof(Thickness))
            {
                return DivideThicknessFromThickness((Thickness) first, (Thickness) second);
            }

            if (firstType == typeof(Thickness))
            {
                return DivideNumberFromThickness((Thickness) first, Convert.ToDouble(second));
            }

            if (secondType == typeof(Thickness))
            {
                // Order matters here, so a number on the left gets its own helper that keeps the
                // number as the numerator. Example: 12 / Thickness(1,2,3,4) gives
                // Thickness(12,6,4,3).
                return DivideThicknessFromNumber(Convert.ToDouble(first), (Thickness) second);
            }

            // Double division yields infinity or NaN for a zero divisor instead of throwing.
            return Convert.ToDouble(first) / Convert.ToDouble(second);
        }

        private static Thickness DivideNumberFromThickness(Thickness first, double second) =>
            new Thickness(first.Left / second, first.Top / second, first.Right / second, first.Bottom / second);

        private static Thickness DivideThicknessFromNumber(double first, Thickness second) =>
            new Thickness(first / second.Left, first / second.Top, first / second.Right, first / second.Bottom);

        private static Thickness DivideThicknessFromThickness(Thickness first, Thickness second) =>
            new Thickness(first.Left / second.Left, first.Top / second.Top, first.Right / second.Right, first.Bottom / second.Bottom);

        #endregion

        #endregion

        #region Properties

        #region Implementation of IMathOperation

        /// <summary>
        /// The operator (e.g. *, /, +, -)
        /// </summary>
        public char Operator { get; } = '/';

        /// <summary>
        /// The precedence of the operator (lower value means higher precedence)
        /// </summary>
        public int Precedence { get; } = 2;

        #endregion

        #endregion
    }
}
