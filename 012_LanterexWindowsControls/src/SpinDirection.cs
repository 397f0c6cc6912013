/*
 * The direction of one step of a spinner.
 */
namespace Lanterex.Windows.Controls
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }
}
