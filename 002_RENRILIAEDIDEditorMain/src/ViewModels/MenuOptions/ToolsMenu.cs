/*
 * Builds the view models behind the Tools menu, using the same pattern as the File menu. ToolsMenu
 * creates each item, passes it through Disposable, and puts the items into MenuItems in display
 * order, with one separator. Each item takes a resource-string header and an ID equal to its
 * export contract name, and registers itself with CommandLocator.StaticInstance under that ID. Two
 * items are checkable toggles.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    internal class ToolsMenu : MenuItemVM
    {
        /// <summary>
        /// The order of the Add calls in the constructor is the order in which the items are shown.
        /// </summary>
        List<IMenuItem> _menuItems = new List<IMenuItem>();

        public ToolsMenu()
        {
            Header = GetResourceString("Fixed_Tools");

            // Enable EDID Editor
            _menuItems.Add(Disposable(new EnableEDIDEditorMenuItem()));

            //Transfer EDID menu item, is required to prompt user of possible loss of settings if save not done
            _menuItems.Add(Disposable(new TransferEDIDMenuItem()));

            //Revert all changes menu item
            _menuItems.Add(Disposable(new RevertAllChangesMenuItem()));

            // Separator
            _menuItems.Add(new MenuItemVM() { IsSeparator = true });

            // Show Hex Data
            _menuItems.Add(Disposable(new ShowHexDataMenuItem()));

            // Base MenuItems
            MenuItems = _menuItems.AsEnumerable<IMenuItem>();
        }
    }

    [Export("Contract.Menu.TransferEDIDMenu", typeof(IMenuItem))]
    internal class TransferEDIDMenuItem : MenuItemVM
    {
        public TransferEDIDMenuItem()
        {
            Header = GetResourceString("Menu_TransferEDID");
            
            // The ID is the same as the export contract string above, so the two must be kept in
            // step.
            ID = "Contract.Menu.TransferEDIDMenu";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.RevertAllChangesMenu", typeof(IMenuItem))]
    internal class RevertAllChangesMenuItem : MenuItemVM
    {
        public RevertAllChangesMenuItem()
        {
            Header = GetResourceString("Fixed_RevertAllChanges");
            ID = "Contract.Menu.RevertAllChangesMenu";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.ShowHexDataMenu", typeof(IMenuItem))]
    internal class ShowHexDataMenuItem : MenuItemVM
    {
        public ShowHexDataMenuItem()
        {
            Header = GetResourceString("Menu_HeaderText_ShowHexData");
            ID = "Contract.Menu.ShowHexDataMenu";
            // IsCheckable makes this a toggle entry, unlike the transfer and revert items.
            IsCheckable = true;
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.EnableEDIDEditorMenu", typeof(IMenuItem))]
    internal class EnableEDIDEditorMenuItem : MenuItemVM
    {
        public EnableEDIDEditorMenuItem()
        {
            Header = GetResourceString("Menu_HeaderText_EnableEDIDEditor");
            ID = "Contract.Menu.EnableEDIDEditorMenu";
            // This is the second checkable item in the menu, alongside ShowHexDataMenuItem.
            IsCheckable = true;
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }
}
