using System.Collections.Generic;
using System.Linq;

using RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class MainMenuVM : MenuItemVM
    {
        #region Fields

        /// <summary>
        /// Container collection of MenuItemVM instances.
        /// </summary>
        private List<IMenuItem> _menuItems = new List<IMenuItem>();

        /// <summary>
        /// Backing field of the TopMenuItems property.
        /// </summary>
        private IEnumerable<IMenuItem> _topMenuItems;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the TopMenuItems property.
        /// </summary>
        public IEnumerable<IMenuItem> TopMenuItems
        {
            get { return _topMenuItems; }
            set
            {
                if (_topMenuItems != value)
                {
                    _topMenuItems = value;
                    RaisePropertyChanged(() => TopMenuItems);
                }
            }
        }

        public CommandControl EditToggleCommand { get; set; }
        public bool IsEditorOpen { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// This handles the default intialization of the properties used for the Main Menu ViewModel instance.
        /// </summary>
        public MainMenuVM()
        {
            // Build the menu second-level options.
            {
                _menuItems.Add(Disposable(new FileMenu()));
                _menuItems.Add(Disposable(new ToolsMenu()));
                _menuItems.Add(Disposable(new HelpMenu()));
                // Top menu options.
                this.TopMenuItems = _menuItems.AsEnumerable<IMenuItem>();
                IMenuItem editMenuItem = CommandLocator.StaticInstance.GetItem("Contract.Menu.EnableEDIDEditorMenu") as IMenuItem;
                editMenuItem.OnExecuted += (s, e) => { IsEditorOpen = editMenuItem.IsChecked; RaisePropertyChanged(() => IsEditorOpen); };
                EditToggleCommand = new CommandControl() { CommandReceiver = new CommandReceiverDelegate(a => { editMenuItem.IsChecked = !editMenuItem.IsChecked; editMenuItem.CommandReceiver.RunAction(a); }) };
            }
            
            
        }

        #endregion Constructors
    }
}
