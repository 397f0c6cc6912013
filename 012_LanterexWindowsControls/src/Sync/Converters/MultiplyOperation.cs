/*
 * Multiplies two operands for MathConverter, either of which may be a Thickness. Two thicknesses
 * multiply side by side, and a thickness with a number scales every side in either order. Anything
 * else is converted to double and multiplied. The '*' operator has precedence 2, so it binds
 * tighter than '+' and '-'.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Math operation to evaluate two values multiplied
    /// </summary>
    public class MultiplyOperation : IMathOperation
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
                return MultiplyThicknessToThickness((Thickness) first, (Thickness) second);
            }

            if (firstType == typeof(Thickness))
            {
                return MultiplyThicknessToNumber((Thickness) first, Convert.ToDouble(second));
            }

            if (secondType == typeof(Thickness))
            {
                // Multiplication commutes, so a number on the left reuses the thickness-first
                // helper. Example: 2 * Thickness(1,2,3,4) gives Thickness(2,4,6,8).
                return MultiplyThicknessToNumber((Thickness) second, Convert.ToDouble(first));
            }

            return Convert.ToDouble(first) * Convert.ToDouble(second);
        }

        private static Thickness MultiplyThicknessToNumber(Thickness first, double second) =>
            new Thickness(first.Left * second, first.Top * second, first.Right * second, first.Bottom * second);

        private static Thickness MultiplyThicknessToThickness(Thickness first, Thickness second) =>
            new Thickness(first.Left * second.Left, first.Top * second.Top, first.Right * second.Right, first.Bottom * second.Bottom);

        #endregion

        #endregion

        #region Properties

        #region Implementation of IMathOperation

        /// <summary>
        /// The operator (e.g. *, /, +, -)
        /// </summary>
        public char Operator { get; } = '*';

        /// <summary>
        /// The precedence of the operator (lower value means higher precedence)
        /// </summary>
        public int Precedence { get; } = 2;

        #endregion

        #endregion
    }
}
