/*
 * Exposes a SaveEDID command that stores the EDID of one parameter view model, either directly or
 * after a confirmation dialog. The handler checks the EDID's IsSaved flag. A save goes through the
 * EDID's own SaveEDID method, which reports back through OnSaveCompleted with a success flag and
 * the file. The callback then shows a localized result message with a Close button. CleanUp drops
 * both stored references.
 */
namespace RENRILIA.EDIDManager.II.VMs
{
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Services;
    using RENRILIA.Infrastructure.ViewModels;
    using Lanterex.Windows.Controls;
    using Lanterex.Windows.Controls.MessageBox;
    using Lanterex.Windows.Resources;
    using Lanterex.Windows.Resources.Properties;
    using System.Windows;
    using Contracts;
    using Contracts.IO;

    public class SaveEDIDVM : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// The _edid
        /// </summary>
        IEDIDDataRepositoryVM _edidData;

        /// <summary>
        /// The edid parameter
        /// </summary>
        IEDIDParameterVM _edidParameter;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the save edid.
        /// </summary>
        /// <value>The save edid.</value>
        public CommandControl SaveEDID { get; set; } 
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveEDIDVM"/> class.
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="parameter">The parameter.</param>
        public SaveEDIDVM(IEDIDDataRepositoryVM edidData, IEDIDParameterVM parameter)
        {
            this._edidData = edidData;
            this._edidParameter = parameter;

            this.Init();
        }

        #region Member Functions
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            SaveEDID = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(SaveEDIDHandler),
            };
        }

        /// <summary>
        /// Saves the edid handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void SaveEDIDHandler(object sender)
        {
            // An already saved EDID triggers a three-button warning whose Yes and No buttons are
            // captioned create copy and locate original. Only Yes saves again, and every other
            // answer returns without saving or locating anything here.
            if (_edidParameter.EDID.IsSaved)
            {
                var settings = new AdvancedMessageBoxSettings(Visibility.Collapsed);

                 settings.CustomButtonCaptions[MessageBoxResult.Yes] = base.ResourceLocator.GetResourceString("BtnCaption_CreateCopy");
                 settings.CustomButtonCaptions[MessageBoxResult.No] = base.ResourceLocator.GetResourceString("BtnCaption_LocateOriginal");

                var caption = base.ResourceLocator.GetResourceString("Fixed_EDIDMinder");

                var result = base.GetService<IMessageBoxService>().Show(base.ResourceLocator.GetResourceString("MsgBox_CreateCopyMessage"), caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, settings);

                if (result == MessageBoxResult.Yes)//make Copy)
                {
                    _edidParameter.EDID.SaveEDID(new System.Action<bool,  IEDIDFileVM>(OnSaveCompleted));

                }
                return;
            }

            // An EDID that is not yet saved is saved at once, with no prompt.
            _edidParameter.EDID.SaveEDID(new System.Action<bool, IEDIDFileVM>(OnSaveCompleted));
        }

        /// <summary>
        /// Called when [save completed].
        /// </summary>
        /// <param name="success">if set to <c>true</c> the save succeeded.</param>
        /// <param name="edid">The saved edid file.</param>
        private void OnSaveCompleted(bool success, IEDIDFileVM edid)
        {
            // Both outcomes share these settings. Success keeps the Information icon, while
            // failure swaps it for ConfirmConnect before showing the failure text.
            var settings = new AdvancedMessageBoxSettings(Visibility.Visible);
            settings.Icon = MessageBoxImageEx.Information;
            settings.CustomButtonCaptions[MessageBoxResult.OK] = ResourceManagerService.Instance.GetResourceString("Fixed_Close");

            var caption = base.ResourceLocator.GetResourceString("Fixed_EDIDMinder");
            var service = base.GetService<IMessageBoxService>();
            if (success)
            {
                service.Show(base.ResourceLocator.GetResourceString("MsgBox_AddEDIDToLocalLibraryMessage"), caption, MessageBoxButton.OK, MessageBoxImage.None, settings);
            }
            else
            {
                settings.Icon = MessageBoxImageEx.ConfirmConnect;
                service.Show(base.ResourceLocator.GetResourceString("MsgBox_AddEDIDToLocalLibraryFailedMessage"), caption, MessageBoxButton.OK, MessageBoxImage.None, settings);
            }
        }
        #endregion
        /// <summary>
        /// The base cleanup runs first, then the repository and parameter references are dropped.
        /// The SaveEDID command is left in place.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();
            _edidData = null;
            _edidParameter = null;
        }

    }
}
