/*
 * Subtracts the second operand from the first for MathConverter, either of which may be a
 * Thickness. Two thicknesses subtract side by side. A number on the right is taken from every
 * side, while a number on the left has every side taken from it. The '-' operator shares
 * precedence 1 with addition, so a mix of the two evaluates left to right.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Math operation to evaluate two values subtracted
    /// </summary>
    public class SubtractOperation : IMathOperation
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
                return SubtractThicknessFromThickness((Thickness) first, (Thickness) second);
            }

            if (firstType == typeof(Thickness))
            {
                return SubtractNumberFromThickness((Thickness) first, Convert.ToDouble(second));
            }

            if (secondType == typeof(Thickness))
            {
                // Order matters here, so a number on the left gets its own helper. Example: 10 -
                // Thickness(1,2,3,4) gives Thickness(9,8,7,6), while Thickness(1,2,3,4) - 1 gives
                // Thickness(0,1,2,3).
                return SubtractThicknessFromNumber(Convert.ToDouble(first), (Thickness) second);
            }

            return Convert.ToDouble(first) - Convert.ToDouble(second);
        }

        private static Thickness SubtractNumberFromThickness(Thickness first, double second) =>
            new Thickness(first.Left - second, first.Top - second, first.Right - second, first.Bottom - second);

        private static Thickness SubtractThicknessFromNumber(double first, Thickness second) =>
            new Thickness(first - second.Left, first - second.Top, first - second.Right, first - second.Bottom);

        private static Thickness SubtractThicknessFromThickness(Thickness first, Thickness second) =>
            new Thickness(first.Left - second.Left, first.Top - second.Top, first.Right - second.Right, first.Bottom - second.Bottom);

        #endregion

        #endregion

        #region Properties

        #region Implementation of IMathOperation

        /// <summary>
        /// The operator (e.g. *, /, +, -)
        /// </summary>
        public char Operator { get; } = '-';

        /// <summary>
        /// The precedence of the operator (lower value means higher precedence)
        /// </summary>
        public int Precedence { get; } = 1;

        #endregion

        #endregion
    }
}
