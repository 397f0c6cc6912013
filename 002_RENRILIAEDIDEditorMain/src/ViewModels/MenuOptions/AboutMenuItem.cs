using System.ComponentModel.Composition;

using Lanterex.Windows.Controls.AboutBox;

using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.Properties;

using RENRILIA.Infrastructure.Control;
using System.Windows;
using RENRILIA.Infrastructure.Composition;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    /// <summary>
    /// Represents the implementation of the IMenuItem interface using the About Menu item to show
    /// information about the software application.
    /// </summary>
    [Export("Contract.Menu.AboutMenu", typeof(IMenuItem))]
    internal class AboutMenuItem : MenuItemVM
    {
        /// <summary>
        /// This handles the default intialization of the properties used for the About Menu viewmodel instance.
        /// </summary>
        public AboutMenuItem()
        {
            this.Header = GetResourceString("Menu_HeaderText_AboutEDIDEditor");
            this.ID = "About";
            this.CommandReceiver = new CommandReceiverDelegate(Run);
        }

        /// <summary>
        /// Handles the command that shows the About dialog.
        /// </summary>
        /// <param name="parameters">Command parameter.</param>
        private void Run(object parameters)
        {
            CreateDialog();
        }

        /// <summary>
        /// Shows the About dialog.
        /// </summary>
        private void CreateDialog()
        {
            AboutBoxWindow dialog = new AboutBoxWindow()
            {
                Owner = Application.Current.MainWindow,
                DataContext = new AboutBoxViewModel()
            };
            dialog.ShowDialog();
        }
    }
}
