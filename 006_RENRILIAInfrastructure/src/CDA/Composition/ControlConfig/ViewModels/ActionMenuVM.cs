/*
 * Builds a context-menu view model with four fixed entries: move row up, move row down, edit and
 * remove. Their headers are localized strings looked up by key. The constructor creates the four
 * items, then InitializeMenuItems appends them in that order to the inherited MenuItems, reusing
 * its list when one exists.
 */
namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using System.Collections.Generic;

    using RENRILIA.Infrastructure.Control;

    using Lanterex.Windows.Resources.Properties;

    public class ActionMenuVM : MenuItemVM
    {
        public MenuItemVM MoveRowUpAction { get; set; }
        public MenuItemVM MoveRowDownAction { get; set; }
        public MenuItemVM EditAction { get; set; }
        public MenuItemVM RemoveAction { get; set; }
        public ActionMenuVM()
        {
             MoveRowUpAction = new MenuItemVM
             {
                 Header = ResourceManagerService.Instance.GetResourceString("MoveRowUp_MenuOption")              
             };
            MoveRowDownAction = new MenuItemVM
            {
                Header = ResourceManagerService.Instance.GetResourceString("MoveRowDown_MenuOption") 
            };
            EditAction = new MenuItemVM
            {
                Header = ResourceManagerService.Instance.GetResourceString("Edit_Button")          
            };
            RemoveAction = new MenuItemVM
            {
                Header = ResourceManagerService.Instance.GetResourceString("Remove_ContextMenu") + "\t\tDel"
            };
            InitializeMenuItems();
        }

        private void InitializeMenuItems()
        {
            List<MenuItemVM> MenuItemsList;

            // An existing MenuItems is cast to List<MenuItemVM> and extended, so it has to be that
            // concrete type; otherwise the cast throws InvalidCastException.
            if (this.MenuItems != null)
            {
                MenuItemsList = (List<MenuItemVM>)this.MenuItems;
                AddMenuItems(MenuItemsList);
                return;
            }

            MenuItemsList = new List<MenuItemVM>();
            AddMenuItems(MenuItemsList);
        }

        private void AddMenuItems(List<MenuItemVM> menuItemsList)
        {
            if (menuItemsList != null)
            {
                menuItemsList.Add(MoveRowUpAction);
                menuItemsList.Add(MoveRowDownAction);
                menuItemsList.Add(EditAction);
                menuItemsList.Add(RemoveAction);

                this.MenuItems = menuItemsList;
            }
        }
    }
}
