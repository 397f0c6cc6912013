/*
 * The icons a message box can show beside the standard MessageBoxImage set; None leaves the
 * standard image in force.
 */
namespace Lanterex.Windows.Controls.MessageBox
{
    public enum MessageBoxImageEx
    {
        None,
        Information,
        Warning,
        Error,
        TaskComplete,
        ConfirmConnect
    }
}
