/*
 * Builds the view models behind the File menu. FileMenu creates each command item, passes it
 * through Disposable, and collects the returned items in display order, with separators between
 * them, into MenuItems. Most items take a header from the resource strings and an ID, and register
 * themselves with CommandLocator.StaticInstance under that ID, so command handling can find them
 * by that key. OpenRecentMenuItem registers nothing. It waits until the recent-projects service is
 * added to ServiceContainer, then builds one OpenRecentFileMenuItem child per recent path, and
 * rebuilds the children whenever that service reports an added or removed item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions
{
    internal class FileMenu : MenuItemVM
    {
        /// <summary>
        /// The order of the Add calls below is the order in which the items are shown.
        /// </summary>
        List<IMenuItem> _menuItems = new List<IMenuItem>();

        public FileMenu()
        {
            Header = GetResourceString("Fixed_File");

            // New: registers the "New" command that the editor takes up; not shown in the menu
            Disposable(new NewMenuItem());

            //Open
            _menuItems.Add(Disposable(new OpenMenuItem()));
            // This item has no children yet; they are filled in only when the recent-projects
            // service is added to the container.
            _menuItems.Add(Disposable(new OpenRecentMenuItem()));
            
            // Add separator
            _menuItems.Add(new MenuItemVM() { IsSeparator = true });
           
            //Save
            _menuItems.Add(Disposable(new SaveMenuItem()));

            //Save As
            _menuItems.Add(Disposable(new SaveAsMenuItem()));

            //Add separator
            _menuItems.Add(new MenuItemVM() { IsSeparator = true });
         
            //Save As PDF
            _menuItems.Add(Disposable(new SaveAsPDFMenuItem()));

            //Add separator
            _menuItems.Add(new MenuItemVM() { IsSeparator = true });

            // Exit
            _menuItems.Add(Disposable(new ExitMenuItem()));

            // Base MenuItems
            MenuItems = _menuItems.AsEnumerable<IMenuItem>();
        }

    }

    [Export("Contract.Menu.NewMenu", typeof(IMenuItem))]
    internal class NewMenuItem : MenuItemVM
    {
        public NewMenuItem()
        {
            Header = GetResourceString("Menu_HeaderText_New");
            // The ID is the key used for this item in CommandLocator, so any lookup by the string
            // "New" must change along with it.
            ID = "New";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.OpenMenu", typeof(IMenuItem))]
    internal class OpenMenuItem : MenuItemVM
    {
        public OpenMenuItem()
        {
            Header = GetResourceString("Menu_HeaderText_Open");
            ID = "Open";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.OpenMenu", typeof(IMenuItem))]
    internal class OpenRecentMenuItem : MenuItemVM
    {
        private IMostRecentProjectsXmlService _recentListService;
        public OpenRecentMenuItem()
        {
            Header = GetResourceString("Menu_HeaderText_OpenRecent");
            // Unlike its siblings, this item is not registered with CommandLocator; only its
            // children carry commands.
            ID = "Open Recent";
            // Until an onServiceAdded event for IMostRecentProjectsXmlService arrives, MenuItems
            // keeps whatever the base class holds and no recent files are listed.
            ServiceContainer.Instance.onServiceAdded += new EventHandler<ServiceAddedEventArg>(Instance_onServiceAdded);
        }

        /// <summary>
        /// Instances the on service added.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RENRILIA.Infrastructure.Services.ServiceAddedEventArg"/> instance containing the event data.</param>
        private void Instance_onServiceAdded(object sender, ServiceAddedEventArg e)
        {
            // Other service types are ignored, and the subscription stays in place for them.
            if (e.ServiceContract == typeof(IMostRecentProjectsXmlService))
            {
                // The handler detaches itself first, so this setup runs once; removing a fresh
                // delegate works because delegates compare equal by target and method.
                ServiceContainer.Instance.onServiceAdded -= new EventHandler<ServiceAddedEventArg>(Instance_onServiceAdded);
                _recentListService = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();
                // Both the added and the removed notification lead to the same full rebuild in
                // UpdateOpenRecentFileMenu.
                _recentListService.ItemAdded += new Action<String>(recentListService_ItemAdded);
                _recentListService.ItemRemoved += new Action<String>(recentListService_ItemRemoved);
                List<IMenuItem> menuItems = new List<IMenuItem>();
                foreach (string file in _recentListService.RecentItems())
                {
                    OpenRecentFileMenuItem openRecentFileMenuItem = new OpenRecentFileMenuItem(file);
                    menuItems.Add(openRecentFileMenuItem);
                }

                // MenuItems is replaced with a new list rather than changed in place, and the same
                // happens on every later rebuild.
                MenuItems = menuItems; ;
            }
        }

        /// <summary>
        /// Recents the list service_ item removed.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void recentListService_ItemRemoved(string obj)
        {
            // The removed path itself is not used; the children are rebuilt from the service's
            // current list.
            UpdateOpenRecentFileMenu(obj);
        }

        /// <summary>
        /// Recents the list service_ item added.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void recentListService_ItemAdded(String obj)
        {
            UpdateOpenRecentFileMenu(obj);
        }

        /// <summary>
        /// Updates the open recent file menu.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void UpdateOpenRecentFileMenu(string obj)
        {
            // For example, if RecentItems returns three paths, three children are created, in the
            // order the service returns them.
            List<IMenuItem> menuItems = new List<IMenuItem>();
            foreach (string file in _recentListService.RecentItems())
            {
                menuItems.Add(new OpenRecentFileMenuItem(file));
            }

            MenuItems = menuItems;
        }

    }


    /// <seealso cref="RENRILIA.Infrastructure.Control.MenuItemVM" />
    internal class OpenRecentFileMenuItem : MenuItemVM
    {
        /// <summary>
        /// FileName holds the full path that is opened, while Header shows only the bare name.
        /// </summary>
        public string FileName { get; set; }

        public OpenRecentFileMenuItem(string fileName)
        {
            FileName = fileName;
            // For example, "D:\data\panel.bin" is shown as "panel".
            Header = Path.GetFileNameWithoutExtension(FileName);

            // The lambda reads the FileName property when the command runs, not when it is
            // created, so a later change to FileName changes which file opens; the command
            // parameter is ignored.
            CommandReceiver = new CommandReceiverDelegate(param =>
            {
                // The open service is looked up on every click rather than once in the
                // constructor.
                ServiceContainer.Instance.GetService<IOpenEDIDFileService>().OpenEDIDFile(FileName);
            });
        }
    }

    /// <seealso cref="RENRILIA.Infrastructure.Control.MenuItemVM" />
    [Export("Contract.Menu.SaveMenu", typeof(IMenuItem))]
    internal class SaveMenuItem : MenuItemVM
    {
        public SaveMenuItem()
        {
            Header = GetResourceString("Fixed_SaveEdid");
            // Save and Save As use the export contract name as their ID, while New, Open and Save
            // as PDF use plain words; the handler must use the same string.
            ID = "Contract.Menu.SaveMenu";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    /// <seealso cref="RENRILIA.Infrastructure.Control.MenuItemVM" />
    [Export("Contract.Menu.SaveAsMenu", typeof(IMenuItem))]
    internal class SaveAsMenuItem : MenuItemVM
    {
        public SaveAsMenuItem()
        {
            Header = GetResourceString("Fixed_SaveEdidAs");
            ID = "Contract.Menu.SaveAsMenu";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }

    [Export("Contract.Menu.SaveAsPDFMenu", typeof(IMenuItem))]
    internal class SaveAsPDFMenuItem : MenuItemVM
    {
        public SaveAsPDFMenuItem()
        {
            Header = GetResourceString("Fixed_SaveAsPDF");
            // The ID contains spaces and does not match the export contract name.
            ID = "Save as PDF";
            CommandLocator.StaticInstance.AddItem(ID, this);
        }
    }
}
