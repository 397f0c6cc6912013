/*
 * Evaluates a small arithmetic expression, passed as the converter parameter, over the bound
 * values, which the expression names by position as [0], [1] and so on. Evaluate scans the text
 * once with an operand stack and an operator stack, reducing pending operators by precedence in
 * the manner of the shunting-yard method. Each pair of operands goes to the IMathOperation
 * registered for its symbol, so Thickness values can be combined as well as numbers. The static
 * constructor builds the precedence and operation tables that both paths use. The single-value and
 * multi-value Convert methods differ only in how the values array is built, and both ConvertBack
 * methods throw NotSupportedException.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Data;

    /// <summary>
    /// Converter to perform math on multiple input values and return the result.
    /// </summary>
    public class MathConverter : IMultiValueConverter, IValueConverter
    {
        #region Fields

        /// <summary>
        /// Only brackets, parentheses, digits, '.', the four operators and spaces are allowed. Any
        /// other character, such as a letter, makes Evaluate throw ArgumentException.
        /// </summary>
        private static readonly Regex ValidCharacters =
            new Regex("^[\\[\\]\\(\\)\\.0-9\\+\\-\\*\\/\\ ]+$");

        #endregion

        #region Methods

        #region Initialization

        static MathConverter()
        {
            // '(' gets 10, above every operator, and ')' gets -1, below every operator. As a
            // result ')' reduces everything back to the matching '(', while an arriving '(' never
            // triggers a reduction.
            PrecedenceMap = new Dictionary<char, int>
            {
                ['('] = 10,
                [')'] = -1
            };
            OperationMap = new Dictionary<char, IMathOperation>();

            AddOperator(new AddOperation());
            AddOperator(new SubtractOperation());
            AddOperator(new MultiplyOperation());
            AddOperator(new DivideOperation());
        }

        /// <summary>
        /// A later operator with the same symbol would replace the earlier one in both tables.
        /// </summary>
        private static void AddOperator(IMathOperation op)
        {
            PrecedenceMap[op.Operator] = op.Precedence;
            OperationMap[op.Operator] = op;
        }

        #endregion

        #region Evaluation of Math Expression

        /// <summary>
        /// Evaluate the specified math expression.
        /// </summary>
        /// <param name="expression">The math expression to evaluate.</param>
        /// <param name="values">The variable values to use when evaluting the expression.</param>
        /// <returns>The result of the evaluated math expression.</returns>
        public object Evaluate(string expression, object[] values)
        {
            // The closing parenthesis also guarantees that a non-digit follows every number, which
            // GetNumber relies on to stop.
            expression = "(" + expression + ")";   // wrap in parenthesis to force completion of whole expression

            var numberStack = new Stack<object>();
            var operatorStack = new Stack<char>();

            if (!ValidCharacters.IsMatch(expression))
            {
                throw new ArgumentException(
                    "Invalid characters detected in converter expression.  This indicates a bug in your code.");
            }

            // Example: "[0] - 2 * 3" with values[0] = 10 becomes "([0] - 2 * 3)". The '*' is
            // pushed above '-' because 1 >= 2 fails. The final ')' then reduces 2 * 3 = 6 and 10 -
            // 6 = 4, and the result is returned as the double 4.
            var i = 0;
            while (i < expression.Length)
            {
                var character = expression[i];
                
                // If the token is a value or identifier, push it to the stack for the operation
                if (character == '[')
                {
                    // Advances i past the closing ']'. An index beyond the end of values throws
                    // IndexOutOfRangeException.
                    var paramIndex = GetVariableIndex(expression, ref i);
                    numberStack.Push(values[paramIndex]);
                }
                else if (IsStartOfNumber(expression, i))
                {
                    // Literals are pushed as doubles, while variables are pushed as given, so a
                    // Thickness value reaches the operations unchanged.
                    var literalValue = GetNumber(expression, ref i);
                    numberStack.Push(literalValue);
                }
                else if (PrecedenceMap.ContainsKey(character))
                {
                    // The >= test makes operators of equal precedence reduce left to right, so "10
                    // - 2 + 3" gives 11, not 5.
                    while (operatorStack.Any() && 
                           operatorStack.Peek() != '(' && 
                           PrecedenceMap[operatorStack.Peek()] >= PrecedenceMap[character])
                    {
                        // The right operand is on top, so it is popped first and passed second,
                        // which keeps the order for '-' and '/'. Too few operands make Pop throw
                        // InvalidOperationException.
                        var val1 = numberStack.Pop();
                        var val2 = numberStack.Pop();

                        var op = OperationMap[operatorStack.Pop()];
                        numberStack.Push(op.Evaluate(val2, val1));
                    }

                    if (character == ')')
                    {
                        // Discards the matching '('. A ')' is never pushed.
                        operatorStack.Pop();
                    }
                    else
                    {
                        operatorStack.Push(character);
                    }

                    ++i;
                }
                else
                {
                    // Spaces are skipped here.
                    ++i;
                }
            }

            // After the wrapping ')' only the result remains. An empty expression leaves the stack
            // empty, and this Pop throws InvalidOperationException.
            return numberStack.Pop();
        }

        /// <summary>
        /// Reads digits and '.' starting at index and leaves index on the first other character.
        /// The decimal separator is always '.', whatever the culture. Example: "2.5" reads 2, then
        /// adds 5 * .1, giving 2.5. A second '.' only sets the flag again, so "1.2.3" reads as
        /// 1.23.
        /// </summary>
        private double GetNumber(string expression, ref int index)
        {
            var isPastDecimalPoint = false;
            var decimalMultiplier = .1;
            var number = 0.0;
            while (true)
            {
                if (expression[index] == '.')
                {
                    isPastDecimalPoint = true;
                }
                else if (char.IsDigit(expression[index]))
                {
                    if (isPastDecimalPoint)
                    {
                        var digit = expression[index] - '0';
                        number += digit * decimalMultiplier;
                        decimalMultiplier /= 10;
                    }
                    else
                    {
                        var digit = expression[index] - '0';
                        number *= 10;
                        number += digit;
                    }
                }
                else
                {
                    return number;
                }

                ++index;
            }
        }

        private static bool IsStartOfNumber(string expression, int index) =>
            char.IsDigit(expression[index]) || expression[index] == '.';

        /// <summary>
        /// Reads the digits between the '[' at index and the next ']', then moves index past the
        /// ']'. Example: with "[12]" starting at 3, ']' is found at 6, Substring(4, 2) gives "12",
        /// and index becomes 7. Without a ']', IndexOf returns -1 and Substring throws.
        /// </summary>
        private int GetVariableIndex(string expression, ref int index)
        {
            var parameterIndexEnd = expression.IndexOf(']', index);
            var parameterIndexText = expression.Substring(index + 1, parameterIndexEnd - 1 - index);
            index = parameterIndexEnd + 1;

            return int.Parse(parameterIndexText);
        }

        #endregion

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a target value using a math expression.
        /// </summary>
        /// <param name="values">The values to use in the state.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The mathematical expression to evaluate (i.e. "[0] + [2]").</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            Evaluate(parameter.ToString(), values);

        #endregion

        #region Implementation of IValueConverter

        /// <summary>
        /// Converts source values to a target value using a math expression.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The mathematical expression to evaluate (i.e. "[0] * 2").</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Converter must be a string arithmetic expression.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only this single-value path checks for a missing expression. The values array it
            // builds has one item, so only [0] can be used.
            if(parameter == null)
            {
                throw new InvalidOperationException("Converter must be a string arithmetic expression.");
            }

            return Evaluate(parameter.ToString(), new[] {value});
        }

        /// <summary>
        /// Converts a target value to one or more source values using a math expression.  NOT SUPPORTED.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The mathematical expression to evaluate (i.e. "[0] + [2]").</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of converted values.</returns>
        /// <exception cref="NotSupportedException">Math Converter is a one-way converter.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture) => throw new NotSupportedException("Math Converter is a one-way converter.");

        /// <summary>
        /// Converts a target value to one or more source values using a math expression.  NOT SUPPORTED.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The mathematical expression to evaluate (i.e. "[0] * 2").</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of converted values.</returns>
        /// <exception cref="NotSupportedException">Math converter is a one-way converter.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("Math converter is a one-way converter.");

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Both tables are filled once by the static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<char, int> PrecedenceMap;

        private static readonly Dictionary<char, IMathOperation> OperationMap;

        #endregion
    }
}
