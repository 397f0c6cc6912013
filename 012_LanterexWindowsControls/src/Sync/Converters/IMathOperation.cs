/*
 * One binary operator of MathConverter: its symbol, its precedence and its evaluation.
 */
namespace Lanterex.Windows.Controls.Sync.Converters
{
    public interface IMathOperation
    {
        char Operator { get; }

        int Precedence { get; }

        object Evaluate(object first, object second);
    }
}
