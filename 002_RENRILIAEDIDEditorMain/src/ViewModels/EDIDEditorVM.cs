/*
 * View model for the EDID editor's main window: it binds menu commands from a shared command
 * locator, opens, reloads, saves and exports EDID files, and keeps menu enablement in step with
 * the loaded file. Opening always ends in OpenMenuCommandHandler, which loads the content, records
 * the file in CurrentEDIDFile, resets the dirty state and re-evaluates every command condition.
 * Saving writes through SaveEditedEDID and then reopens the saved file, so the view model always
 * reflects what is on disk. Open, transfer and application close first ask to save when
 * IsFileSavable.IsDirty is set, and any save refuses targets inside the factory-default library
 * folder.
 */
#region NameSpaces

using System;
using System.IO;
using System.Linq;
using System.Text;
using Lanterex.Windows.Controls;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.Presenters;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Toolkit.Messaging;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.Infrastructure.Events;
using RENRILIA.EDIDEditor.Model;
using System.Windows;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

#endregion NameSpaces

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Snippets.SnippetPropVM(propertyName = "IsEDIDFileOpen", type = "bool")]
    [Snippets.SnippetPropVM(propertyName = "CurrentEDIDFile", type = "Interfaces.IEDIDFile")]
    internal class EDIDEditorVM : EDIDEditorLiteVM, IEDIDEditorVM, IOpenEDIDFileService
    {
        #region Fields

        /// <summary>
        /// Created for each transfer and disposed once its modal dialog returns; it is not reused.
        /// </summary>
        private EDIDTransferUtilityPresenter _transferUtilityPresenter;
        /// <summary>
        /// Cache for the DialogService property; filled on first use.
        /// </summary>
        private IDialogService _dialogService;
        private bool _IsEDIDFileOpen;
        private IEDIDFile _CurrentEDIDFile;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Base construction runs first, then the commands are bound, and only then is the view
        /// model registered for the application-closing message.
        /// </summary>
        public EDIDEditorVM()
            : base()
        {
            InitializeViewModels();

            InitializeCommands();

            SubscribeToClosingEvent();
        }

        #endregion Constructor

        #region Command Objects

        public IConcreteCommand newMenuCommand { get; protected set; }
        public IConcreteCommand openMenuCommand { get; protected set; }
        public IConcreteCommand saveEdidMenuCommand { get; protected set; }
        public IConcreteCommand saveMenuCommand { get; protected set; }
        public IConcreteCommand saveAsPDFMenuCommand { get; protected set; }
        public IConcreteCommand showHexDataMenuCommand { get; protected set; }
        public IConcreteCommand enableEDIDEditorMenuCommand { get; protected set; }
        public IConcreteCommand revertAllChangesMenuCommand { get; protected set; }
        public IConcreteCommand transferEDIDMenuCommand { get; protected set; }

        #endregion Command Objects

        #region Events

        /// <summary>
        /// Raised after a file loads without error, before the extension block count is checked.
        /// </summary>
        public event EventHandler<EDIDFileActionEventArgs> EDIDFileOpened;

        #endregion Events

        #region Public  Methods

        /// <summary>
        /// The base class's content changed, so the three commands gated on IsFileSavable.IsDirty
        /// must re-read their conditions to enable or disable.
        /// </summary>
        protected override void OnVideoFormatConvertion()
        {
            saveEdidMenuCommand.EnableConditions.RaiseConditionsChanged();
            saveMenuCommand.EnableConditions.RaiseConditionsChanged();
            revertAllChangesMenuCommand.EnableConditions.RaiseConditionsChanged();
        }

        /// <summary>
        /// Same refresh as OnVideoFormatConvertion: applying edits changes the dirty state that
        /// save, save-as and revert depend on.
        /// </summary>
        protected override void OnApplyingEDIDFileChanges()
        {
            saveEdidMenuCommand.EnableConditions.RaiseConditionsChanged();
            saveMenuCommand.EnableConditions.RaiseConditionsChanged();
            revertAllChangesMenuCommand.EnableConditions.RaiseConditionsChanged();
        }

        #endregion Public  Methods

        #region Private  Methods

        private void InitializeViewModels()
        {
        }

        /// <summary>
        /// Each command is fetched by key from the shared CommandLocator, given an enable
        /// condition, then a receiver. Save, save-as and revert are gated on IsFileSavable.IsDirty;
        /// PDF export, hex view, editor toggle and transfer are gated on IsEDIDFileOpen. Conditions
        /// are only re-read when RaiseConditionsChanged is called, which is why the other methods
        /// call it after changing either value.
        /// </summary>
        private void InitializeCommands()
        {
            newMenuCommand = CommandLocator.StaticInstance.GetItem("New");
            newMenuCommand.CommandReceiver = new CommandReceiverDelegate(NewMenuCommandHandler);

            openMenuCommand = CommandLocator.StaticInstance.GetItem("Open");
            // Open is always enabled, so a file can be chosen even when none is loaded.
            openMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return true; }));
            // Routed through the save check so unsaved edits are not lost when another file is
            // opened.
            openMenuCommand.CommandReceiver = new CommandReceiverDelegate(OpenMenuCommandHandlerWithSaveCheck);

            saveEdidMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.SaveMenu");
            saveEdidMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsFileSavable.IsDirty; }));
            saveEdidMenuCommand.CommandReceiver = new CommandReceiverDelegate(SaveEdidMenuCommandHandler);

            // The save-as contract item is bound to the handler that picks the initial folder for
            // the save dialog.
            saveMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.SaveAsMenu");
            saveMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsFileSavable.IsDirty; }));
            saveMenuCommand.CommandReceiver = new CommandReceiverDelegate(SaveMenuCommandHandlerWithDirectoryCheck);

            saveAsPDFMenuCommand = CommandLocator.StaticInstance.GetItem("Save as PDF");
            saveAsPDFMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsEDIDFileOpen; }));
            saveAsPDFMenuCommand.CommandReceiver = new CommandReceiverDelegate(SaveAsPDFMenuCommandHandler);

            showHexDataMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.ShowHexDataMenu");
            showHexDataMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsEDIDFileOpen; }));
            showHexDataMenuCommand.CommandReceiver = new CommandReceiverDelegate(ToggleShowHexData);

            enableEDIDEditorMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.EnableEDIDEditorMenu");
            enableEDIDEditorMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsEDIDFileOpen; }));
            enableEDIDEditorMenuCommand.CommandReceiver = new CommandReceiverDelegate(EnableEDIDEditor);

            revertAllChangesMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.RevertAllChangesMenu");
            revertAllChangesMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsFileSavable.IsDirty; }));
            revertAllChangesMenuCommand.CommandReceiver = new CommandReceiverDelegate(RevertAllChangesMenuHandler);

            transferEDIDMenuCommand = CommandLocator.StaticInstance.GetItem("Contract.Menu.TransferEDIDMenu");
            transferEDIDMenuCommand.EnableConditions.AddCondition(new ConditionDelegate(() => { return IsEDIDFileOpen; }));
            transferEDIDMenuCommand.CommandReceiver = new CommandReceiverDelegate(TransferEDIDMenuCommandHandler);
        }

        private void NewMenuCommandHandler(object obj)
        {
            System.Windows.Forms.MessageBox.Show("New");
        }

        private void SubscribeToClosingEvent()
        {
            Messenger.Default.Register<ApplicationClosingEventArgs>(this, HandleApplicationClosingEvent);
        }

        /// <summary>
        /// Yes saves to the current file before closing, No closes without saving, and Cancel sets
        /// Cancel on the closing arguments and returns at once.
        /// </summary>
        private void HandleApplicationClosingEvent(ApplicationClosingEventArgs obj)
        {
            if (IsFileSavable.IsDirty)
            {
                MessageBoxResult res = SaveFileUserPrompt();

                if (res == MessageBoxResult.Cancel)
                {
                    obj.Cancel = true;
                    return;
                }
                else if (res == MessageBoxResult.Yes)
                {
                    SaveEdidMenuCommandHandler(CurrentEDIDFile.FileName);
                }
            }
        }

        /// <summary>
        /// Returns No when no message box service is registered, so every caller then continues
        /// without saving. Yes and No are relabelled with save and do-not-save captions, and Yes is
        /// the default button.
        /// </summary>
        private MessageBoxResult SaveFileUserPrompt()
        {
            var messageboxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
            if (messageboxService == null)
            {
                return MessageBoxResult.No;
            }

            var settings = new Lanterex.Windows.Controls.MessageBox.AdvancedMessageBoxSettings(Visibility.Hidden, "");
            settings.CustomButtonCaptions[MessageBoxResult.Yes] = ResourceLocator.GetResourceString("Fixed_Save");
            settings.CustomButtonCaptions[MessageBoxResult.No] = ResourceLocator.GetResourceString("Fixed_DoNotSave");

            return messageboxService.Show(
                ResourceLocator.GetResourceString("Fixed_SaveEdidText"),
                ResourceLocator.GetResourceString("Fixed_SaveEdid"),
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.None,
                MessageBoxResult.Yes,
                settings);
        }

        /// <summary>
        /// Reverting reloads the current file from disk through OpenMenuCommandHandler, which drops
        /// in-memory edits without a prompt and clears the dirty state.
        /// </summary>
        private void RevertAllChangesMenuHandler(object obj)
        {
            if (CurrentEDIDFile != null)
            {
                OpenMenuCommandHandler(CurrentEDIDFile.FileName);
            }
        }

        /// <summary>
        /// Entry point from IOpenEDIDFileService, fed with recent-list paths. A path that no longer
        /// exists is reported and removed from the recent list instead of being opened.
        /// </summary>
        public void OpenEDIDFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                var messageBoxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
                if (messageBoxService != null)
                {
                    messageBoxService.Show(
                        ResourceLocator.GetResourceString("Msg_RecentFileDoesNotExist"),
                        ResourceLocator.GetResourceString("Title_FileError"));
                }

                var mostRecentProjects = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();
                if (mostRecentProjects != null)
                {
                    mostRecentProjects.RemoveItem(filePath);
                }
            }
            else
            {
                OpenMenuCommandHandlerWithSaveCheck(filePath);
            }
        }

        /// <summary>
        /// Cancel aborts the open; Yes saves the current file first; No, or no message box service,
        /// opens without saving. The argument is passed on unchanged, so null still leads to the
        /// open dialog.
        /// </summary>
        private void OpenMenuCommandHandlerWithSaveCheck(object obj)
        {
            if (IsFileSavable.IsDirty)
            {
                MessageBoxResult res = SaveFileUserPrompt();

                if (res == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (res == MessageBoxResult.Yes)
                {
                    SaveEdidMenuCommandHandler(CurrentEDIDFile.FileName);
                }
            }

            OpenMenuCommandHandler(obj);
        }

        /// <summary>
        /// A non-null argument is taken as the path and no dialog is shown; null shows the open
        /// dialog, and an empty result from it ends the method with nothing changed.
        /// </summary>
        private void OpenMenuCommandHandler(object obj)
        {
            string fileName = "";
            bool isfileNameValid = false;

            if (obj != null)
            {
                isfileNameValid = true;
                fileName = obj.ToString();
            }
            else
            {
                string title = ResourceLocator.GetResourceString("Title_OpenDialog");
                string defaultExt = ".bin";
                string filter = "EDID Files";

                fileName = DialogService.ShowOpenDialog(title, defaultExt, filter, defaultExt, GetInitialDirectory());

                if (!string.IsNullOrEmpty(fileName))
                {
                    isfileNameValid = true;
                }
            }

            if (isfileNameValid)
            {
                // The file is added to the recent list before loading, so a file that then fails
                // to parse still appears there.
                var mostRecentProjects = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();

                if (mostRecentProjects != null && File.Exists(fileName))
                {
                    AddOpenedEDIDFileToRecentList(fileName, mostRecentProjects);
                }

                try
                {
                    // LoadEDID runs first; if it throws, IsEDIDFileOpen, CurrentEDIDFile and the
                    // save state keep their previous values.
                    LoadEDID(fileName);
                    IsEDIDFileOpen = true;
                    CurrentEDIDFile = new EDIDFile { FileName = fileName };
                    // A freshly loaded file starts clean, so the save buttons are reset before the
                    // menu conditions are re-read.
                    DisableSaveButton();
                    // IsEDIDFileOpen has just changed, so every file-dependent command must
                    // re-read its condition.
                    RaiseConditionChangedForDependentMenuItems();

                    if (EDIDFileOpened != null)
                    {
                        EDIDFileOpened(this, new EDIDFileActionEventArgs(fileName));
                    }

                    CheckForMissingExtensionBlock();

                }
                catch (EDIDReadWriteException ex)
                {
                    // The outer message and, if present, the inner exception's message are shown
                    // together, separated by a blank line.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(ex.Message + "\n\n");
                    if (ex.InnerException != null)
                        sb.Append(ex.InnerException.Message);
                    MessageBoxService.Show(sb.ToString(), ResourceLocator.GetResourceString("Title_EDIDReadError"));
                    // After a read failure the dependent view models are refreshed so they do not
                    // keep showing partial content.
                    RefreshEDIDContentDependentVMs();
                }
                catch (ArgumentException ex)
                {
                    MessageBoxService.Show(ex.Message, ResourceLocator.GetResourceString("Title_EDIDReadError"));
                }
            }
        }

        /// <summary>
        /// Counts the extension blocks actually present and compares the total with the VESA
        /// block's ExtensionBlock value. Example: ExtensionBlock is 2, a CEA block with a non-empty
        /// tag is present and no unsupported blocks were read, giving 1; since 1 differs from 2,
        /// the incomplete-file warning is shown.
        /// </summary>
        private void CheckForMissingExtensionBlock()
        {
            int totalExtensionBlocks = 0;

            if (EDIDContent.CEABlock != null && !string.IsNullOrEmpty(EDIDContent.CEABlock.ExtensionTag))
            {
                totalExtensionBlocks = 1;
            }

            totalExtensionBlocks += EDIDContent.UnsupportedExtensionBlocks.Count;

            if ((EDIDContent.VESABlock.ExtensionBlock) != totalExtensionBlocks)
            {
                MessageBoxService.Show(
                    ResourceLocator.GetResourceString("Msg_IncompleteEdidFile"),
                    ResourceLocator.GetResourceString("Title_IncompleteEdidFile"));
            }
        }

        /// <summary>
        /// Throws ArgumentException on a null service or a missing file; the caller in
        /// OpenMenuCommandHandler checks both before calling.
        /// </summary>
        private static void AddOpenedEDIDFileToRecentList(string fullFilePath, IMostRecentProjectsXmlService recentListService)
        {
            if (recentListService == null)
            {
                throw new ArgumentException("recentListService argument cannot be null !");
            }
            else if (System.IO.File.Exists(fullFilePath) == false)
            {
                throw new ArgumentException("Invalid file path.");
            }
            else
            {
                recentListService.InsertItem(fullFilePath);
            }
        }

        /// <summary>
        /// Before any file is loaded the open dialog starts in the shared EDID library under the
        /// common documents folder; afterwards null is passed and the dialog service picks the
        /// folder.
        /// </summary>
        private string GetInitialDirectory()
        {
            if (string.IsNullOrEmpty(this.EDIDFileName))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Lanterex\\EDID Library\\";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Folder of the current file, or the desktop when no file is loaded.
        /// </summary>
        private string GetCurrentEdidFilePath()
        {
            if (CurrentEDIDFile != null)
            {
                return Path.GetDirectoryName(CurrentEDIDFile.FileName);
            }
            else
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }

        /// <summary>
        /// Used as the default name in the save dialog; null when no file is loaded.
        /// </summary>
        private string GetCurrentFileNameWithExtension()
        {
            if (CurrentEDIDFile != null)
            {
                return Path.GetFileName(CurrentEDIDFile.FileName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Files from the factory-default library start the save dialog in the Downloads library
        /// folder, since that location cannot be saved into; other files get a null initial folder.
        /// Nothing happens when no file is loaded.
        /// </summary>
        private void SaveMenuCommandHandlerWithDirectoryCheck(object obj)
        {
            if (CurrentEDIDFile != null && !string.IsNullOrEmpty(CurrentEDIDFile.FileName))
            {
                if (CurrentEDIDFile.FileName.IndexOf("Lanterex\\EDID Library\\Lanterex Factory Default EDID files", StringComparison.OrdinalIgnoreCase) >=0)
                {
                    SaveMenuCommandHandler(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Lanterex\\EDID Library\\Downloads");
                }
                else
                {
                    SaveMenuCommandHandler(null);
                }
            }
        }

        /// <summary>
        /// The Downloads folder is created only when it is the requested start folder;
        /// CreateDirectory does nothing if it already exists.
        /// </summary>
        private void SaveMenuCommandHandler(object obj)
        {
            string intialDirectoryPath = obj != null ? obj.ToString() : null;

            if (intialDirectoryPath != null && intialDirectoryPath.Equals(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Lanterex\\EDID Library\\Downloads"))
            {
                var directoryInfo = Directory.CreateDirectory(intialDirectoryPath);
            }

            string title = ResourceLocator.GetResourceString("Title_SaveEDIDFile");
            string defaultExt = ".bin";
            string filter = "EDID Files";

            var fileName = DialogService.ShowSaveDialog(
                title, defaultExt, filter, defaultExt, intialDirectoryPath, GetCurrentFileNameWithExtension());

            if (!string.IsNullOrEmpty(fileName))
            {
                // Saving into the factory-default library is refused: the user is warned and the
                // dialog reopens in Downloads. This repeats until another folder is chosen or the
                // dialog is cancelled.
                if (fileName.IndexOf("Lanterex\\EDID Library\\Lanterex Factory Default EDID files", 
                    System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    MessageBoxService.Show(
                        ResourceLocator.GetResourceString("Msg_InvalidSaveLocation"),
                        ResourceLocator.GetResourceString("Fixed_EDIDEditorApplicationTitle"), MessageBoxButton.OK, MessageBoxImage.Stop);

                    string newintialDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Lanterex\\EDID Library\\Downloads";
                    SaveMenuCommandHandler(newintialDirectoryPath);
                }
                else
                {
                    SaveEdidFile(fileName);
                }
            }

        }

        /// <summary>
        /// After writing, the saved file is reopened so CurrentEDIDFile, the recent list and the
        /// dirty state all point at the new path. Example: saving a factory file as a copy in
        /// Downloads makes the copy the current file.
        /// </summary>
        private void SaveEdidFile(string fileName)
        {
            SaveEditedEDID(fileName);
            MessageBoxService.Show(ResourceLocator.GetResourceString("Msg_EDIDSaveSuccessfully"), ResourceLocator.GetResourceString("Fixed_EDIDEditorApplicationTitle"), MessageBoxButton.OK, MessageBoxImage.Information);
            DisableSaveButton();
            OpenMenuCommandHandler(fileName);
        }

        private void ToggleShowHexData(object obj)
        {
            ToggleShowHexDataOnEDIDReport();
        }

        /// <summary>
        /// Uses the same Yes/No/Cancel flow as opening, so the transfer dialog only starts after
        /// the user has chosen whether to save. The presenter is shown modally and disposed right
        /// after it closes.
        /// </summary>
        private void TransferEDIDMenuCommandHandler(object o)
        {
            if(IsFileSavable.IsDirty)
            {
                MessageBoxResult res = SaveFileUserPrompt();

                if (res == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (res == MessageBoxResult.Yes)
                {
                    SaveEdidMenuCommandHandler(CurrentEDIDFile.FileName);
                }
            }

            _transferUtilityPresenter = new EDIDTransferUtilityPresenter(CurrentEDIDFile, EDIDContent);
            _transferUtilityPresenter.ShowDialog();
            _transferUtilityPresenter.Dispose();
        }

        /// <summary>
        /// IsEDIDEditorEnabled is an auto-property with no notification, so the change is raised
        /// here by hand.
        /// </summary>
        private void EnableEDIDEditor(object obj)
        {
            IsEDIDEditorEnabled = !IsEDIDEditorEnabled;
            RaisePropertyChanged(() => IsEDIDEditorEnabled);
        }

        private void RaiseConditionChangedForDependentMenuItems()
        {
            saveAsPDFMenuCommand.EnableConditions.RaiseConditionsChanged();
            showHexDataMenuCommand.EnableConditions.RaiseConditionsChanged();
            enableEDIDEditorMenuCommand.EnableConditions.RaiseConditionsChanged();
            saveEdidMenuCommand.EnableConditions.RaiseConditionsChanged();
            saveMenuCommand.EnableConditions.RaiseConditionsChanged();
            revertAllChangesMenuCommand.EnableConditions.RaiseConditionsChanged();
            transferEDIDMenuCommand.EnableConditions.RaiseConditionsChanged();
        }

        /// <summary>
        /// The dialog starts in DefaultPDFLocation with the EDID file's name, minus extension, as
        /// the default name. A cancelled dialog does nothing, and only IOException is caught and
        /// shown.
        /// </summary>
        private void SaveAsPDFMenuCommandHandler(object obj)
        {
            string title = ResourceLocator.GetResourceString("Fixed_SaveAsPDF");
            string defaultExt = ".pdf";
            string filter = "PDF";
            string intialDirectoryPath = DefaultPDFLocation;
            string fileName = Path.GetFileNameWithoutExtension(EDIDFileName);

            var pdfFilename = DialogService.ShowSaveDialog(
                title, defaultExt, filter, defaultExt, intialDirectoryPath, fileName);

            if (!string.IsNullOrEmpty(pdfFilename))
            {
                // A new MigraDoc document is built for each export and filled by EDIDReportSaverVM
                // from the report view model.
                Document document = new Document();
                try
                {
                    EDIDReportSaverVM.SaveAsPDF(EDIDReportVM, document, pdfFilename);
                }
                catch (IOException ex)
                {
                    MessageBoxService.Show(ex.Message, ResourceLocator.GetResourceString("Title_PDFSavingError"));
                }
            }         
        }

        #endregion Private  Methods

        #region Properties

        /// <summary>
        /// Toggled by EnableEDIDEditor, which raises its change notification.
        /// </summary>
        public bool IsEDIDEditorEnabled { get; set; }

        /// <summary>
        /// The new value is stored even while the object is disposing, but no change notification
        /// is raised then.
        /// </summary>
        public bool IsEDIDFileOpen
        {
            get
            {
                return _IsEDIDFileOpen;
            }
            set
            {
                if (_IsEDIDFileOpen != value)
                {
                    _IsEDIDFileOpen = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    RaisePropertyChanged(() => IsEDIDFileOpen);
                }
            }
        }

        /// <summary>
        /// Replaced with a new EDIDFile on each successful open; same disposal rule as
        /// IsEDIDFileOpen.
        /// </summary>
        public IEDIDFile CurrentEDIDFile
        {
            get
            {
                return _CurrentEDIDFile;
            }
            set
            {
                if (_CurrentEDIDFile != value)
                {
                    _CurrentEDIDFile = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    RaisePropertyChanged(() => CurrentEDIDFile);
                }
            }
        }

        /// <summary>
        /// If GetService returns null, nothing is cached, so the next access tries again.
        /// </summary>
        private IDialogService DialogService
        {
            get
            {
                return _dialogService ?? (_dialogService = GetService<IDialogService>());
            }
        }

        private string _defaultPDFLocation;
        /// <summary>
        /// Built once as the common documents folder plus two subfolders, ending with a separator;
        /// the folder is created if missing, and the path is then cached.
        /// </summary>
        private string DefaultPDFLocation
        {
            get
            {
                if (string.IsNullOrEmpty(_defaultPDFLocation))
                {
                    StringBuilder commentBuilder = new StringBuilder();
                    commentBuilder.Append(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments));
                    commentBuilder.Append(Path.DirectorySeparatorChar);
                    commentBuilder.Append("Lanterex");
                    commentBuilder.Append(Path.DirectorySeparatorChar);
                    commentBuilder.Append("EDID Manager");
                    commentBuilder.Append(Path.DirectorySeparatorChar);

                    if (!Directory.Exists(commentBuilder.ToString()))
                    {
                        Directory.CreateDirectory(commentBuilder.ToString());
                    }

                    _defaultPDFLocation = commentBuilder.ToString();
                }

                return _defaultPDFLocation;
            }
        }

        /// <summary>
        /// Marks the current content as saved on IsFileSavable, then re-reads the three commands
        /// gated on IsDirty so they disable.
        /// </summary>
        private void DisableSaveButton()
        {
            IsFileSavable.Value = false;
            IsFileSavable.Save();
            saveMenuCommand.EnableConditions.RaiseConditionsChanged();
            saveEdidMenuCommand.EnableConditions.RaiseConditionsChanged();
            revertAllChangesMenuCommand.EnableConditions.RaiseConditionsChanged();
        }

        /// <summary>
        /// The target is always CurrentEDIDFile.FileName; files in the factory-default library are
        /// refused and routed to a save-as dialog in Downloads. Does nothing when no file is
        /// loaded.
        /// </summary>
        private void SaveEdidMenuCommandHandler(object obj)
        {
            if (CurrentEDIDFile != null && !string.IsNullOrEmpty(CurrentEDIDFile.FileName))
            {
                if (CurrentEDIDFile.FileName.IndexOf("Lanterex\\EDID Library\\Lanterex Factory Default EDID files", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    MessageBoxService.Show(
                        ResourceLocator.GetResourceString("Msg_InvalidSaveLocation"),
                        ResourceLocator.GetResourceString("Fixed_EDIDEditorApplicationTitle"), MessageBoxButton.OK, MessageBoxImage.Stop);

                    string newintialDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Lanterex\\EDID Library\\Downloads";
                    SaveMenuCommandHandler(newintialDirectoryPath);
                }
                else
                {
                    SaveEdidFile(CurrentEDIDFile.FileName);
                }
            }
        }

        /// <summary>
        /// The one-shot dispatcher timer delays the welcome dialog by 500 ms, and stopping it in
        /// the first tick keeps it from repeating. The dialog is skipped only when the stored
        /// setting exists and is false.
        /// </summary>
        public void ShowWelcomeWindow()
        {
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            timer.Tick += delegate(object sender, EventArgs eventargs)
            {
                timer.Stop();

                var settingsService = ServiceContainer.Instance.GetService<IOpenSaveModuleConfigService>();
                if (settingsService != null)
                {
                    object settingsValue = settingsService.Sections[Constants.Settings.AppName]
                        .Groups[Constants.Settings.Dialogs.PropertyGroupName]
                        .Properties[Constants.Settings.Dialogs.WelcomeWindowDialog].Value;

                    if (settingsValue != null && Convert.ToBoolean(settingsValue) == false)
                    {
                        return;
                    }
                }


                var welcomeWindowVM = new WelcomeWindowVM();
                WelcomeWindowPresenter welcomeWinPresenter = new WelcomeWindowPresenter() { ViewModel = welcomeWindowVM };
                // The dialog's sender is passed as the file to open: a path opens it directly,
                // null shows the open dialog. This path skips the unsaved-changes prompt.
                welcomeWindowVM.CloseDialog += (s, e) =>
                    {
                        OpenMenuCommandHandler(s);
                        welcomeWinPresenter.CloseDialog();
                    };

                welcomeWinPresenter.ShowDialog();

                //Save ShowAtStartup value
                if (settingsService != null)
                {
                    // Runs after the modal dialog closes and stores the user's show-at-startup
                    // choice for the next launch.
                    settingsService.Sections[Constants.Settings.AppName]
                        .Groups[Constants.Settings.Dialogs.PropertyGroupName]
                        .Properties[Constants.Settings.Dialogs.WelcomeWindowDialog].Value = welcomeWindowVM.ShowAtStartup;
                }

            };
            timer.Start();
        }

        #endregion Properties
    }
}
