/*
 * Implements every message box overload by forwarding to one six-argument Show, which fills in
 * defaults. That Show displays the control library's MessageBoxWindow over the main window, on the
 * UI thread.
 */
using System.Windows;
using Lanterex.Windows.Controls.MessageBox;
using RENRILIA.Infrastructure.Helpers;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>Shows the control library's message box over the main window, on the UI thread.</summary>
    public class MessageBoxService : IMessageBoxService
    {
        public MessageBoxResult Show(string messageBoxText, string caption)
        {
            // With no buttons named, the box shows OK only, with no icon, and OK as the default
            // answer.
            return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, null);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Overloads not given a default result pass None; those not given settings pass null.
            return Show(messageBoxText, caption, button, icon, MessageBoxResult.None, null);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return Show(messageBoxText, caption, button, icon, defaultResult, null);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, AdvancedMessageBoxSettings settings)
        {
            return Show(messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, settings);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, AdvancedMessageBoxSettings settings)
        {
            return Show(messageBoxText, caption, button, icon, MessageBoxResult.None, settings);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, AdvancedMessageBoxSettings settings)
        {
            var result = MessageBoxResult.None;
            // The owner is null when there is no application or main window; result is written
            // inside the lambda and returned once the call is back.
            DispatcherHelper.CheckInvokeOnUI(() =>
                result = MessageBoxWindow.Show(Application.Current?.MainWindow, messageBoxText, caption, button, icon, defaultResult, settings));
            return result;
        }
    }
}
