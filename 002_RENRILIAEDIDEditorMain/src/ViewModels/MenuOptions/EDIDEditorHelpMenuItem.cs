using System.ComponentModel.Composition;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;
using RENRILIA.EDIDEditor.Main.Properties;
using System;
using System.Windows;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    /// <summary>
    /// Represents the implementation of the IMenuItem interface using the Help Menu item to take the user to
    /// a documenting area for the software application.
    /// </summary>
    [Export("Contract.Menu.EDIDEditorHelpMenu", typeof(IMenuItem))]
    internal class EDIDEditorHelpMenuItem : MenuItemVM
    {
        /// <summary>
        /// This handles the default intialization of the properties used for the Help Menu viewmodel instance.
        /// </summary>
        public EDIDEditorHelpMenuItem()
        {
            this.Header = GetResourceString("Menu_HeaderText_EDIDEditorHelp");
            this.ID = "EDIDEditorHelp";
            this.CommandReceiver = new CommandReceiverDelegate((p) =>
            {
                try
                {
                    string result = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
                    string filePath = String.Format(@"file:///{0}/EDID_Manager_Webhelp/EDID_Manager_Webhelp.htm", result);
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
                }
                catch (Exception excep)
                {
                    IDialogService dialogService = this.GetService<IDialogService>();
                    if (dialogService != null)
                        dialogService.ShowMessageBox(excep.Message,
                           GetResourceString("Fixed_Help"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }
    }
}
