/*
 * Builds the context menu for the favorites list, with Copy, Paste and Remove-from-favorites items
 * wired to handlers in this class. Copy stores the selected favorite in the repository's shared
 * CopyPasteHelper and tags it with the Local copy type. Paste reads the helper's RecentCopyType to
 * decide whether to reject the paste, select an existing favorite, or add an EDID file through
 * EDIDLibrarySingleton.UpdateFavorites. Delete asks the same singleton to remove the selection.
 * The Copy and Delete enable conditions read the repository's favorites and selection when they
 * are evaluated, so ChangeMenuItemsState must be called after either changes.
 */
using System.Collections.Generic;
using System.Linq;
using Lanterex.Windows.Controls.MessageBox;
using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.EDIDManager.II.Comparer;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Singletons;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.Infrastructure.Control;

namespace RENRILIA.EDIDManager.II.VMs.Menus
{
    /// <summary>
    /// Holds no copy state of its own: what was copied, and from which menu, lives in the
    /// repository's CopyPasteHelper, which the input menu also reads and writes.
    /// </summary>
    public class FavoriteCopyPasteMenuVM : MenuItemVM
    {
        #region Properties

        // Private members.

        private IEDIDDataRepositoryVM     EDIDData;

        // Public properties.

        public MenuItemVM Copy   = new MenuItemVM();
        /// <summary>
        /// Init adds no enable condition to Paste, so its enabled state is whatever MenuItemVM
        /// gives by default, and ChangeMenuItemsState never refreshes it.
        /// </summary>
        public MenuItemVM Paste  = new MenuItemVM();
        public MenuItemVM Delete = new MenuItemVM();

        #endregion Properties

        #region Construction and Initialization

        /// <summary>
        /// The repository must be stored before Init, because Init ends by raising the condition
        /// change and the conditions read EDIDData.
        /// </summary>
        public FavoriteCopyPasteMenuVM(IEDIDDataRepositoryVM edidData)
        {
            EDIDData = edidData;

            Init();
        }


        /// <summary>
        /// Order matters: headers, then the item list, then the handlers, then the conditions, and
        /// finally one refresh so the first enabled state matches the current favorites and
        /// selection.
        /// </summary>
        private void Init()
        {
            // Set menu headers.
            InitializeMenuHeaders();

            // Add items to menu.
            MenuItems = new List<MenuItemVM>()
            {
                Copy,
                Paste,
                Delete
            };

            // Init commands.
            Copy.CommandReceiver   = new CommandReceiverDelegate(this.CopyHandler);
            // Each handler is a method of this instance, so the child items keep this menu alive
            // until CleanUp clears and disposes them.
            Paste.CommandReceiver  = new CommandReceiverDelegate(this.PasteHandler);
            Delete.CommandReceiver = new CommandReceiverDelegate(this.DeleteHandler);

            // Conditions.

            Copy?.EnableConditions?.AddCondition(new ConditionDelegate(() => 
            {
                // Take care on non-valid EDID.
                return EDIDData.FavoriteEDIDCollection.ToList().Any() && EDIDData?.SelectedFavoriteEDIDFile is IEDIDFileVM; // must have a valid edid file selected
            }));

            // Same rule as Copy: the favorites collection must have at least one entry and the
            // selection must be an IEDIDFileVM. The is test returns false for null, so with no
            // selection the item is disabled.
            Delete?.EnableConditions?.AddCondition(new ConditionDelegate(() =>
            {
                // Take care on non-valid EDID.
                return EDIDData.FavoriteEDIDCollection.ToList().Any() && EDIDData?.SelectedFavoriteEDIDFile is IEDIDFileVM; // must have a valid edid file selected
            }));

            // The argument is null because ChangeMenuItemsState never reads its parameter.
            this.ChangeMenuItemsState(null);
        }


        private void InitializeMenuHeaders()
        {
            // Headers are resolved once at construction from these resource keys, so they are not
            // updated if the resource locator later returns other strings.
            IResourceLocator resourceLocator = ServiceContainer.Instance.GetService<IResourceLocator>();

            Copy.Header   = resourceLocator.GetResourceString("Fixed_Copy");
            Paste.Header  = resourceLocator.GetResourceString("Fixed_Paste");
            Delete.Header = resourceLocator.GetResourceString("Fixed_RemoveFromFavorites");
        }

        #endregion Construction and Initialization

        #region Public Methods

        /// <summary>
        /// Disables or enables the menu commands.
        /// </summary>
        public void ChangeMenuItemsState(IEnumerable<IEDIDVM> favoritesEDIDFilter)
        {
            // The refresh is marshalled onto the UI thread through DispatcherHelper. Only Copy and
            // Delete are raised, because they are the only items with conditions. The
            // favoritesEDIDFilter argument is not used.
            DispatcherHelper.CheckBeginInvokeOnUI(
                () =>
                        {
                            this.Copy.EnableConditions?.RaiseConditionsChanged();
                            this.Delete.EnableConditions?.RaiseConditionsChanged();
                        },
                true
            );
        }

        /// <summary>
        /// The base cleanup runs first, then the repository reference is dropped. For each item,
        /// its conditions are cleared, which releases the lambdas that capture this menu, and then
        /// the item is disposed and nulled.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            EDIDData = null;

            if (Copy != null)
            {
                Copy?.EnableConditions?.Conditions?.Clear();
                Copy.Dispose();
                Copy = null;
            }

            if (Paste != null)
            {
                Paste?.EnableConditions?.Conditions?.Clear();
                Paste.Dispose();
                Paste = null;
            }

            if (Delete != null)
            {
                Delete?.EnableConditions?.Conditions?.Clear();
                Delete.Dispose();
                Delete = null;
            }
        }

        #endregion Public Methods

        #region Menu Commands

        /// <summary>
        /// Executes code for the copy menu command (context menu).
        /// </summary>
        private void CopyHandler(object parameter)
        {
            // A null selection, or the EmptyEDIDFileVM placeholder, is not copied; the user gets a
            // message instead, and the helper keeps whatever was copied before.
            if (EDIDData.SelectedFavoriteEDIDFile != null && !(EDIDData.SelectedFavoriteEDIDFile is EmptyEDIDFileVM))
            {
                // Remember the selected EDID file as the copied EDID file.
                EDIDData.CopyPasteHelper.CopiedEDIDFile  = EDIDData.SelectedFavoriteEDIDFile;
                // The Local tag tells both this menu's Paste and the input menu's Paste to read
                // CopiedEDIDFile.
                EDIDData.CopyPasteHelper.RecentCopyType = CopyType.Local;
            }
            else
            {
                var messageBoxService = GetService<IMessageBoxService>();
                var resourceLocator = ResourceLocatorDefault.Instance;
                string msgDescription = resourceLocator.GetResourceString("MsgBox_CannotSelectEDIDFile");
                string msgCaption = resourceLocator.GetResourceString("Fixed_EDIDMinder");

                var advSettings = new AdvancedMessageBoxSettings();

                // The OK button of the message box is relabelled with the localized Close text.
                // The same pattern is repeated for every message in this class.
                advSettings.CustomButtonCaptions[System.Windows.MessageBoxResult.OK] = resourceLocator.GetResourceString("Fixed_Close");

                messageBoxService.Show(
                    msgDescription,
                    msgCaption,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Asterisk,
                    advSettings);
            }
        }

        /// <summary>
        /// Executes code for the paste menu command (context menu).
        /// </summary>
        internal void PasteHandler(object parameter)
        {
            // copy input file to favorites(local file)
            switch (EDIDData.CopyPasteHelper.RecentCopyType)
            {
                // An input copy cannot become a favorite. The user is only told so, and the helper
                // is left unchanged.
                case CopyType.Input:
                    var messageBoxService = GetService<IMessageBoxService>();
                    var resourceLocator = ResourceLocatorDefault.Instance;
                    string msgDescription = resourceLocator.GetResourceString("MsgBox_OnlyEdidFileCanAddedToFavorites");
                    string msgCaption = resourceLocator.GetResourceString("Fixed_EDIDMinder");

                    var advSettings = new AdvancedMessageBoxSettings();

                    advSettings.CustomButtonCaptions[System.Windows.MessageBoxResult.OK] = resourceLocator.GetResourceString("Fixed_Close");

                    messageBoxService.Show(
                        msgDescription,
                        msgCaption,
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Asterisk,
                        advSettings);
                    break;

                case CopyType.Output:
                    // check if copied output is a edid file
                    var edidVM = EDIDData?.CopyPasteHelper?.OutputCopy?.EDIDContent?.EDIDParameter?.EDID?.EDIDFile as EDIDFileVM;
                    // There are three outcomes. If the file is already a favorite, it is only
                    // selected. If it is in the available library, the library's own instance is
                    // added. Otherwise the output's content is first saved through its SaveEDID
                    // command, and then edidVM is added. A null anywhere in the chain, or a file
                    // that is not an EDIDFileVM, makes edidVM null, and nothing happens.
                    if (edidVM != null)
                    {
                        // check if edid file is a favorite local file
                        if (EDIDData.FavoriteEDIDCollection.ToList().Contains(edidVM, new EDIDEqualityComparer()))
                        {
                            // Membership is tested with EDIDEqualityComparer, but the selected
                            // item is found with the element's own Equals.
                            EDIDData.SelectedFavoriteEDIDFile = EDIDData.FavoriteEDIDCollection.First(edid => edid.Equals(edidVM));
                        }
                        // check if edid file is a available input(must be a library file)
                        else if (EDIDData.AvailableEDIDCollection.ToList().Contains(edidVM, new EDIDEqualityComparer()))
                        {
                            // The instance from AvailableEDIDCollection is added, not the output's
                            // copy, so the favorite refers to the library entry.
                            var edidToAdd = EDIDData.AvailableEDIDCollection.First(e => edidVM.Equals(e)) as IEDIDFileVM;
                            // add to favoritecollection
                            EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edidToAdd);
                        }
                        // it is a local edid file ==> save and add to favorite
                        else
                        {
                            // Save copied edidParams to localLibrary
                            EDIDData.CopyPasteHelper.OutputCopy.EDIDContent.SaveEDID.Execute(null);
                            // add to favoritecollection
                            EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, edidVM);
                        }
                    }
                    break;

                // Local is set only by this menu's Copy. The same file is handed back to
                // UpdateFavorites with Add, and whatever happens to a duplicate is decided inside
                // the singleton.
                case CopyType.Local:
                    // check if copied favorite(local) file is valid
                    var localEDIDFileVM = EDIDData?.CopyPasteHelper?.CopiedEDIDFile as EDIDFileVM;
                    // A null copied file, or one that is not an EDIDFileVM, shows the
                    // invalid-paste message instead.
                    if (localEDIDFileVM != null)
                    {
                       EDIDLibrarySingleton.Instance.UpdateFavorites(ChangeType.Add, localEDIDFileVM);
                    }
                    else
                    {
                        var messageBoxServiceLocal = GetService<IMessageBoxService>();
                        var resourceLocatorLocal = ResourceLocatorDefault.Instance;
                        string msgDescriptionLocal = resourceLocatorLocal.GetResourceString("MsgBox_InvalidPaste");
                        string msgCaptionLocal = resourceLocatorLocal.GetResourceString("Fixed_EDIDMinder");

                        var advSettingsLocal = new AdvancedMessageBoxSettings();

                        advSettingsLocal.CustomButtonCaptions[System.Windows.MessageBoxResult.OK] = resourceLocatorLocal.GetResourceString("Fixed_Close");

                        messageBoxServiceLocal.Show(
                            msgDescriptionLocal,
                            msgCaptionLocal,
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Asterisk,
                            advSettingsLocal);
                    }

                    break;
            }                       
        }

        /// <summary>
        /// Executes code for the delete from library menu command (context menu).
        /// </summary>
        private void DeleteHandler(object parameter)
        {
            // Only a null selection is guarded. The removal itself is delegated to the singleton,
            // with the selection cast by as to IEDIDFileVM.
            if(EDIDData.SelectedFavoriteEDIDFile != null)
            {
                // Delete edid from the favorites.
                EDIDLibrarySingleton.Instance.UpdateFavorites(
                    ChangeType.Remove,
                    EDIDData.SelectedFavoriteEDIDFile as IEDIDFileVM
                    );
            }
        }

        #endregion Menu Commands
    }
}
