using System.Windows;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>Shows messages to the user and returns the button pressed.</summary>
    public partial interface IMessageBoxService
    {
        MessageBoxResult Show(string messageBoxText, string caption);

        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);

        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);
    }
}
