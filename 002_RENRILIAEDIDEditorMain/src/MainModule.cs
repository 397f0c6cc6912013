/*
 * Plugs the EDID editor's main menu and content views into the shell's "MenuRegion" and
 * "ContentRegion" and registers the services they use. RegisterServices registers the
 * recent-projects and module-config services, builds the content view model, gives it the menu's
 * shortcut list and hands it to the shell state service. Initialize binds the prebuilt views to
 * their view models, so it relies on RegisterServices having already created the content view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using RENRILIA.Infrastructure.BaseModules;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using RENRILIA.Infrastructure.Services;
using RENRILIA.EDIDEditor.Main.Views;
using System.ComponentModel.Composition;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels.MenuOptions;
using RENRILIA.EDIDEditor.Main.ViewModels;

namespace RENRILIA.EDIDEditor.Main
{
    [ModuleExport(typeof(MainModule))]
    public class MainModule : RegionModuleBase
    {
        /// <summary>
        /// The views and the menu view model are built once, when the module is constructed, so the
        /// region factories in Initialize return these same instances each time they are called.
        /// </summary>
        private UserControl _defaultMenu = new DefaultMenu();
        private MainMenuVM _mainMenuVM = new MainMenuVM();
        private UserControl _edidEditorContentView = new MainContentView();
        private IContentVM _mainContentVM;

        public override void Initialize()
        {
            base.Initialize();
            // _mainContentVM is assigned only in RegisterServices; if that has not run yet, the
            // content view gets a null DataContext.
            _edidEditorContentView.DataContext = _mainContentVM;
            _defaultMenu.DataContext = _mainMenuVM;
            m_RegionManager.RegisterViewWithRegion("MenuRegion", () => { return _defaultMenu; });
            m_RegionManager.RegisterViewWithRegion("ContentRegion", () => { return _edidEditorContentView; });
        }

        protected override void RegisterServices()
        {
            ServiceContainer.Instance.AddService<IMostRecentProjectsXmlService>(new MostRecentProjectsXmlService(3), null);
            ServiceContainer.Instance.AddService<IOpenSaveModuleConfigService>(new OpenSaveModuleConfigService(ViewModels.Constants.Settings.AppName));
            _mainContentVM = new ContentVM(Guid.NewGuid());
            ((ContentVM)_mainContentVM).ShortcutsList = _mainMenuVM.ShortcutsList;
            ServiceContainer.Instance.GetService<IShellStateService>().ChangeShellVM((IEAFShellState)_mainContentVM);
           
            InitializeUserSettings();
        }

        private static void InitializeUserSettings()
        {
            IOpenSaveModuleConfigService moduleConfig = ServiceContainer.Instance.GetService<IOpenSaveModuleConfigService>();

            // The welcome window dialog property gets a default of true only when the config
            // service was registered.
            if (moduleConfig != null)
            {
                moduleConfig.Sections[ViewModels.Constants.Settings.AppName].Groups[ViewModels.Constants.Settings.Dialogs.PropertyGroupName].Properties[ViewModels.Constants.Settings.Dialogs.WelcomeWindowDialog].DefaultValue = true;
            }
        }
    }
}
