/*
 * Adds to the message box contract the overloads that take the control library's
 * AdvancedMessageBoxSettings, appended to the plain overloads' arguments.
 */
using System.Windows;
using Lanterex.Windows.Controls.MessageBox;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>The message box with the control library's extra settings (icons, captions, check box).</summary>
    public partial interface IMessageBoxService
    {
        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, AdvancedMessageBoxSettings settings);

        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, AdvancedMessageBoxSettings settings);

        /// <summary>
        /// The full form; MessageBoxService routes every other overload into this one.
        /// </summary>
        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, AdvancedMessageBoxSettings settings);
    }
}
