/*
 * Builds a two-entry menu, save to library and copy, that acts on the output currently selected in
 * the EDID data repository. Save runs the selected output's SaveEDID command; Copy records the
 * output and its EDID file in the repository's copy-paste helper, marks the copy type as Output,
 * and asks the repository to raise its selected-file notification. When a custom EDID filter
 * rejects the file, a warning box is shown first, but the copy is still recorded.
 */
using System.Collections.Generic;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Extensions;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;
using Lanterex.Windows.Controls.MessageBox;

namespace RENRILIA.EDIDManager.II.VMs.Menus
{
    public class OutputCopyPasteMenuVM: MenuItemVM
    {
        #region Private Fields
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDFilterVM _edidFilterVM;
        private IResourceLocator _resourceLocator;
        #endregion

        #region Public Properties
        public MenuItemVM ExtraOption1 = new MenuItemVM();
        public MenuItemVM SaveEDID = new MenuItemVM();
        public MenuItemVM Copy = new MenuItemVM();
        #endregion

        #region Constructor
        public OutputCopyPasteMenuVM(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM, IResourceLocator resourceLocator)
        {
            _edidData = edidData;
            _edidFilterVM = edidFilterVM;
            _resourceLocator = resourceLocator;
            Init();
        }
        #endregion

        #region Private Methods
        private void Init()
        {
            InitializeMenuHeaders();
            var menuItems = new List<MenuItemVM> { SaveEDID, Copy };
            MenuItems = menuItems;
            // Handlers are bound after MenuItems is set; both ignore the command parameter.
            SaveEDID.CommandReceiver = new CommandReceiverDelegate(o => SaveHandler(o));
            Copy.CommandReceiver = new CommandReceiverDelegate(o => CopyHandler(o));
        }

        private void InitializeMenuHeaders()
        {
            // Headers are looked up through the service container rather than the locator passed
            // to the constructor.
            IResourceLocator resource = ServiceContainer.Instance.GetService<IResourceLocator>();
            SaveEDID.Header = resource.GetResourceString("Fixed_SaveToEDIDLibrary");
            Copy.Header = resource.GetResourceString("Fixed_Copy");
            
        }

        private void SaveHandler(object parameter)
        {
            // Does nothing when there is no selected output or any link in the chain is null.
            _edidData?.SelectedOutput?.EDIDContent?.SaveEDID?.Execute(null);
        }
        private void CopyHandler(object parameter)
        {

            if (_edidData?.SelectedOutput != null)
            {
                // edidFile is null when the output has no content or parameter.
                IEDIDFileVM edidFile = _edidData?.SelectedOutput?.EDIDContent?.EDIDParameter?.EDID.EDIDFile;
                IEDIDOutputVM outputVM = _edidData?.SelectedOutput;
                // The copy type is set before the filter check, so it changes even when the
                // warning is shown.
                _edidData.CopyPasteHelper.RecentCopyType = CopyType.Output;
                if (outputVM != null)
                {
                    var customEd = _edidFilterVM as ICustomEDIDFilterVM;
                    // Only a filter that is an ICustomEDIDFilterVM is consulted; any other filter,
                    // or none, lets every file through without a warning.
                    if (customEd != null && customEd.EdidScreener.Allow(edidFile) == false)
                    {
                        
                        AdvancedMessageBoxSettings setting = new AdvancedMessageBoxSettings(Visibility.Hidden, "")
                        {
                            Icon = MessageBoxImageEx.Warning
                        };
                        
                        setting.CustomButtonCaptions[MessageBoxResult.OK] = _resourceLocator.GetResourceString("Fixed_OK");
                        
                        IMessageBoxService messageBoxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
                        messageBoxService.Show(_resourceLocator.GetResourceString("MsgBox_IncompatibleWithProductHoveOverMsg"), _resourceLocator.GetResourceString("Fixed_EDIDMinder"), MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, setting);
                    }
                    // Reached whether or not the warning was shown, so a rejected file is still
                    // stored as the copied file.
                    _edidData.CopyPasteHelper.OutputCopy = outputVM;
                    _edidData.CopyPasteHelper.CopiedEDIDFile = edidFile;
                    _edidData.RaiseSelectedEDIDFile();

                }
            }

        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each menu item's enable conditions are cleared before it is disposed, then all fields
        /// are nulled so the menu holds no references to the repository, filter or locator.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();
             if (ExtraOption1 != null)
                {
                    ExtraOption1?.EnableConditions?.Conditions?.Clear();
                    ExtraOption1.Dispose();
                    ExtraOption1 = null;
                }

                if (SaveEDID != null)
                {
                    SaveEDID?.EnableConditions?.Conditions?.Clear();
                    SaveEDID.Dispose();
                    SaveEDID = null;
                }
                if (Copy != null)
                {
                    Copy?.EnableConditions?.Conditions?.Clear();
                    Copy.Dispose();
                    Copy = null;
                }
                _edidFilterVM=null;
                _resourceLocator=null;
                _edidData=null;        

           
        }
        #endregion




    }
}
