/*
 * Provides a two-item context menu, Copy and Open containing folder, that acts on the currently
 * selected EDID file of a shared data repository. The constructor stores the repository, builds
 * the items with localized headers, wires their command handlers and registers an enable condition
 * on the folder item before raising condition changes. Copy records the selection in the
 * repository's copy-paste helper as a local copy. PasteHandler later reads the helper's most
 * recent copy type to decide whether to save or locate an EDID. Failures are reported through the
 * message box service with localized text, and CleanUp clears the conditions and disposes both
 * items.
 */
namespace RENRILIA.EDIDManager.II.VMs.Menus
{
    #region Using Directives
    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Contracts.Services;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.EDIDManager.II.VMs.EDID_File;
    using RENRILIA.Infrastructure.Conditions;
    using RENRILIA.Infrastructure.Contracts.Resources;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.Services;
    using Lanterex.Windows.Controls;
    using Lanterex.Windows.Controls.MessageBox;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    #endregion

    /// <summary>
    /// Implements the <see cref="RENRILIA.Infrastructure.Control.MenuItemVM" />
    /// </summary>
    /// <seealso cref="RENRILIA.Infrastructure.Control.MenuItemVM" />
    public class AvailableCopyPasteMenuVM : MenuItemVM
    {
        /// <summary>
        /// The edid data repository
        /// </summary>
        IEDIDDataRepositoryVM EDIDData;
        /// <summary>
        /// The edid assignment
        /// </summary>
        IEDIDAssignment EDIDAssignment;
        /// <summary>
        /// The copy
        /// </summary>
        public MenuItemVM Copy = new MenuItemVM();
        /// <summary>
        /// The open containing folder
        /// </summary>
        public MenuItemVM OpenContainingFolder = new MenuItemVM();

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableCopyPasteMenuVM"/> class.
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="edidAssignment">The edid assignment.</param>
        public AvailableCopyPasteMenuVM(IEDIDDataRepositoryVM edidData, IEDIDAssignment edidAssignment)
        {
            this.EDIDData = edidData;
            this.EDIDAssignment = edidAssignment;

            this.Init();
        }

        #region Member Functions
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            // Headers are assigned first, so both items already carry their captions when they are
            // exposed through MenuItems.
            this.InitializeMenuHeaders();

            var collection = new List<MenuItemVM>();
            collection.Add(this.Copy);
            collection.Add(this.OpenContainingFolder);
            this.MenuItems = collection;

            this.Copy.CommandReceiver = new CommandReceiverDelegate(this.CopyHandler);
            this.OpenContainingFolder.CommandReceiver = new CommandReceiverDelegate(this.OpenContainingFolderHandler);

            // Only the folder item gets an enable condition here, and it is true only while the
            // selected file is an EDIDFileVM. The lambda reads EDIDData at each evaluation and
            // uses null-conditional access, so after CleanUp clears the repository it yields false
            // instead of throwing.
            this.OpenContainingFolder?.EnableConditions?.AddCondition(new ConditionDelegate(() => this.EDIDData?.SelectedEDIDFile is EDIDFileVM, null));

            // This runs after the condition is registered, so the enabled state is evaluated once
            // against the current selection. The method is public so the same refresh can be
            // repeated later.
            this.ChangeMenuItemsState();
        }

        /// <summary>
        /// Initializes the menu headers.
        /// </summary>
        private void InitializeMenuHeaders()
        {
            // Both headers are looked up by fixed keys through the resource locator registered in
            // the service container.
            var locator = ServiceContainer.Instance.GetService<IResourceLocator>();
            this.Copy.Header = locator.GetResourceString("Fixed_Copy");
            this.OpenContainingFolder.Header = locator.GetResourceString("Fixed_OpenContainingFolder");
        }

        /// <summary>
        /// Copies the handler.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void CopyHandler(object parameter)
        {
            // A copy is recorded only for a real selection. A null selection or the
            // EmptyEDIDFileVM placeholder instead shows an informational box whose single button
            // is captioned Close.
            if (EDIDData.SelectedEDIDFile != null && !(EDIDData.SelectedEDIDFile is EmptyEDIDFileVM))
            {
                this.EDIDData.CopyPasteHelper.CopiedEDIDFile = EDIDData.SelectedEDIDFile;
                // Marking the copy as Local sends a later PasteHandler call into the Local branch,
                // which does nothing, so the copied file is only held in the helper.
                this.EDIDData.CopyPasteHelper.RecentCopyType = CopyType.Local;
            }
            else
            {
                var messageService = base.GetService<IMessageBoxService>();
                var locator = ResourceLocatorDefault.Instance;

                var message = locator.GetResourceString("MsgBox_CannotSelectEDIDFile");
                var caption = locator.GetResourceString("Fixed_EDIDMinder");

                var setting = new AdvancedMessageBoxSettings();
                setting.CustomButtonCaptions[MessageBoxResult.OK] = locator.GetResourceString("Fixed_Close");

                messageService.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information, setting);
            }
        }

        /// <summary>
        /// Pastes the handler.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        internal void PasteHandler(object parameter)
        {
            // Paste behaviour depends on where the most recent copy came from, as recorded in the
            // shared copy-paste helper.
            switch (this.EDIDData.CopyPasteHelper.RecentCopyType)
            {
                case CopyType.Input:
                    var copy = EDIDData.CopyPasteHelper.InputCopy;
                    if (copy != null)
                    {
                        // An input copy whose EDID is not yet saved prompts a Yes/No question, and
                        // only Yes runs the content's SaveEDID command. An already saved EDID is
                        // instead passed to the library service, which raises its
                        // search-and-bring-into-view event for it.
                        var isSaved = copy.EDIDContent.EDIDParameter.EDID.IsSaved;
                        if (!isSaved)
                        {
                            var messageService = base.GetService<IMessageBoxService>();
                            var locator = ResourceLocatorDefault.Instance;
                            var message = locator.GetResourceString("MsgBox_SaveEDIDToLibraryQuestion");
                            var caption = locator.GetResourceString("Fixed_EDIDMinder");

                            var setting = new AdvancedMessageBoxSettings();

                            setting.CustomButtonCaptions[MessageBoxResult.Yes] = locator.GetResourceString("Fixed_Yes");
                            setting.CustomButtonCaptions[MessageBoxResult.No] = locator.GetResourceString("Fixed_No");

                            var result = messageService.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, setting);

                            if (result == MessageBoxResult.Yes)
                                this.EDIDData.CopyPasteHelper.InputCopy.EDIDContent.SaveEDID.Execute(null);
                        }
                        else
                        {
                            var eDIDLibraryService = base.GetService<IEDIDLibraryService>();
                            eDIDLibraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(EDIDData.CopyPasteHelper.InputCopy.EDIDContent.EDIDParameter.EDID);
                        }
                    }
                    break;

                case CopyType.Output:

                    // For an output copy, saving runs unless the copied file is the
                    // EmptyEDIDFileVM placeholder. A null copied file also passes this check,
                    // because the is test is false for null.
                    if (!(EDIDData.CopyPasteHelper.CopiedEDIDFile is EmptyEDIDFileVM))
                        this.EDIDData.CopyPasteHelper.OutputCopy.EDIDContent.SaveEDID.Execute(null);
                    break;
                case CopyType.Local:
                    break;
                default://Do nothing.
                    break;
            }
        }

        /// <summary>
        /// Opens the containing folder handler.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OpenContainingFolderHandler(object parameter)
        {
            try
            {
                // The as cast yields null when the selection is not an IEDIDFileVM, and
                // OpenEDIDFileFolder then does nothing. Any exception it rethrows lands in the
                // catch below, which logs it and shows the folder-not-found box.
                this.OpenEDIDFileFolder(EDIDData.SelectedEDIDFile as IEDIDFileVM);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                var messageService = base.GetService<IMessageBoxService>();
                var locator = ResourceLocatorDefault.Instance;

                var message = locator.GetResourceString("MsgBox_FolderNotFound");
                var caption = locator.GetResourceString("Fixed_EDIDMinder");

                var setting = new AdvancedMessageBoxSettings();
                setting.CustomButtonCaptions[MessageBoxResult.OK] = locator.GetResourceString("Fixed_Close");

                messageService.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information, setting);
            }
        }

        /// <summary>
        /// Opens the edid file folder.
        /// </summary>
        /// <param name="edid">The edid.</param>
        private void OpenEDIDFileFolder(IEDIDFileVM edid)
        {
            try
            {
                // The folder is derived from the file path: for C:\EDIDs\monitor.bin it is
                // C:\EDIDs. A bare name such as monitor.bin gives an empty directory and a root
                // path gives null, so in both cases nothing is launched.
                if(edid != null && !edid.IsNull && !string.IsNullOrEmpty(Path.GetDirectoryName(edid.FilePath)))
                {
                    // UseShellExecute hands the directory path to the shell, which opens it as a
                    // folder instead of trying to run it as a program.
                    Process.Start(new ProcessStartInfo(Path.GetDirectoryName(edid.FilePath)) { UseShellExecute = true });
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
                // Rethrowing keeps the original stack and passes the failure up to
                // OpenContainingFolderHandler, which reports it to the user.
                throw;
            }
        }

        /// <summary>
        /// Changes the state of the menu items.
        /// </summary>
        public void ChangeMenuItemsState()
        {
            // Both calls are null-conditional, so once CleanUp has nulled the items this method
            // does nothing.
            Copy?.EnableConditions?.RaiseConditionsChanged();
            OpenContainingFolder?.EnableConditions?.RaiseConditionsChanged();
        }

        protected override void CleanUp()
        {
            base.CleanUp();

            if (Copy != null)
            {
                // Conditions are cleared before Dispose, so the registered lambda, which captures
                // this instance, is released along with the item. Nulling the field afterward
                // turns later ChangeMenuItemsState calls into no-ops.
                Copy?.EnableConditions?.Conditions?.Clear();
                Copy.Dispose();
                Copy = null;
            }

            if (OpenContainingFolder != null)
            {
                OpenContainingFolder?.EnableConditions?.Conditions?.Clear();
                OpenContainingFolder.Dispose();
                OpenContainingFolder = null;
            }

            EDIDData = null;

            EDIDAssignment = null;
        }
        #endregion
    }
}
