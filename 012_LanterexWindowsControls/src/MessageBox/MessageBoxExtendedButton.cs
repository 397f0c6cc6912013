/*
 * How a message box lays out its buttons: Standard shows the MessageBoxButton set at a fixed width,
 * OneButton shows only the first button of that set, NonStandard lets each button widen to its caption.
 */
namespace Lanterex.Windows.Controls.MessageBox
{
    public enum MessageBoxExtendedButton
    {
        Standard,
        OneButton,
        NonStandard
    }
}
