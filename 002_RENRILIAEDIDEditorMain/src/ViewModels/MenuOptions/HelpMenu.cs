using System.Collections.Generic;
using System.Linq;
using System.Windows;

using RENRILIA.EDIDEditor.Main.Properties;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    /// <summary>
    /// Represents the implementation of the IMenuItem interface using the Help Menu item to take the user to
    /// a documenting area for the software application.
    /// </summary>
    internal class HelpMenu : MenuItemVM
    {
        /// <summary>
        /// Container collection of MenuItemVM instances.
        /// </summary>
        private List<IMenuItem> _menuItems = new List<IMenuItem>();

        /// <summary>
        /// This handles the default intialization of the properties used for the Help Menu ViewModel instance.
        /// </summary>
        public HelpMenu()
        {
            this.Header = GetResourceString("Fixed_Help");
            _menuItems.Add(Disposable(new SoftwareSettingsMenuItem()));
            _menuItems.Add(new MenuItemVM() { IsSeparator = true });
            _menuItems.Add(Disposable(new EDIDEditorHelpMenuItem()));
            _menuItems.Add(Disposable(new AboutMenuItem()));

            this.MenuItems = _menuItems.AsEnumerable<IMenuItem>();
        }
    }
}
