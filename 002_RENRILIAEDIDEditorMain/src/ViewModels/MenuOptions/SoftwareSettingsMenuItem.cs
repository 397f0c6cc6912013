using System.ComponentModel.Composition;

using RENRILIA.Infrastructure.Composition.ResetConfirmationDialog;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    /// <summary>
    /// Represents the implementation of the IMenuItem interface using the Software Settings Menu item to show
    /// the reset confirmation settings dialog.
    /// </summary>
    [Export("Contract.Menu.SoftwareSettingsMenu", typeof(IMenuItem))]
    internal class SoftwareSettingsMenuItem : MenuItemVM
    {
        /// <summary>
        /// This handles the default intialization of the properties used for the Software Settings Menu viewmodel instance.
        /// </summary>
        public SoftwareSettingsMenuItem()
        {
            this.Header = GetResourceString("Menu_HeaderText_SoftwareSettings");
            this.ID = "SoftwareSettings";
            this.CommandReceiver = new CommandReceiverDelegate((p) =>
            {
                DialogPresenterBase<IViewModel> diag = new ResetConfirmationDialogsPresenter();
                diag.ShowDialog();
            });
        }
    }
}
