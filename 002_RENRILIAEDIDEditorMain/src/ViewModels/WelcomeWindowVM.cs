/*
 * Backs the welcome window. It shows the names of recently used EDID files, a show-at-startup
 * flag, and an open command that closes the dialog. The constructor fills the list, creates the
 * command and subscribes to changes in the recent-projects service; CleanUp removes those
 * subscriptions. The list shows only bare file names, while the open command receives an index and
 * reads the full path from the service, so the two rely on the same order. A recent file missing
 * from disk causes a message and its removal from the recent list, and the dialog stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;

using RENRILIA.Infrastructure.Contracts.Resources;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;

using Snippets;

using System.Collections.ObjectModel;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [SnippetPropVM(propertyName = "ShowAtStartup", type = "bool")]
    [SnippetPropVM(propertyName = "RecentEDIDFiles", type = "ObservableCollection<string>")]
    internal class WelcomeWindowVM : ViewModel
    {
        #region Member Variables
        
        /// <summary>
        /// This field is reassigned from ServiceContainer on every list refresh and on unsubscribe,
        /// not only at subscription.
        /// </summary>
        private IMostRecentProjectsXmlService _recentListService;

        private bool _ShowAtStartup;

        private ObservableCollection<string> _RecentEDIDFiles;

        #endregion

        #region Public Events

        /// <summary>
        /// The sender is the chosen full path, or null when no recent file was resolved, and the
        /// event args are null, so listeners must read the path from the sender.
        /// </summary>
        public event EventHandler CloseDialog;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the open command.
        /// </summary>
        /// <value>
        /// The open command.
        /// </value>
        public CommandControl OpenCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the window is shown at startup.
        /// </summary>
        public bool ShowAtStartup
        {
            get
            {
                return _ShowAtStartup;
            }
            set
            {
                // The change is raised only when the value actually changes; during or after
                // disposal the value is stored but not announced.
                if (_ShowAtStartup != value)
                {
                    _ShowAtStartup = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => ShowAtStartup);
                }
            }
        }

        /// <summary>
        /// Gets or sets the recent EDID files.
        /// </summary>
        public ObservableCollection<string> RecentEDIDFiles
        {
            get
            {
                return _RecentEDIDFiles;
            }
            set
            {
                // This is a reference comparison, so changes made inside the collection are
                // reported by ObservableCollection itself, not by this setter.
                if (_RecentEDIDFiles != value)
                {
                    _RecentEDIDFiles = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => RecentEDIDFiles);
                }
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public WelcomeWindowVM()
            : base(ResourceLocatorDefault.Instance)
        {
            // The order matters: InitializeViewModel creates the collection that
            // UpdateRecentFilesList clears, before the service events can trigger a refresh.
            InitializeViewModel();
            InitializeCommands();
            SubscribeToRecentEDIDFilesChangeEvent();
        }
        #endregion

        #region Initializers

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        private void InitializeViewModel()
        {
            // Created before UpdateRecentFilesList runs, because that method calls Clear on it.
            RecentEDIDFiles = new ObservableCollection<string>();
            UpdateRecentFilesList();
            // The flag starts as true on every construction.
            ShowAtStartup = true;
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            OpenCommand = new CommandControl();
            OpenCommand.CommandReceiver = new CommandReceiverDelegate(OpenEDIDFileCommandHandler);
        }

        #endregion

        #region Command Handler
        /// <summary>
        /// Opens the EDID file command handler.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OpenEDIDFileCommandHandler(object obj)
        {
            string fileName = null;
            // A null parameter leaves fileName null, and the dialog still closes with a null
            // sender.
            if (obj != null)
            {
                // Convert.ToInt32 accepts an int, a numeric string, and similar values; a
                // non-numeric string throws FormatException. For example, "2" with three recent
                // items selects the third path.
                int indexOfRecentFile = Convert.ToInt32(obj);
                // An index at or past Count leaves fileName null, and the dialog still closes.
                if (_recentListService != null && _recentListService.RecentItems().Count > indexOfRecentFile)
                {
                    fileName = _recentListService.RecentItems()[indexOfRecentFile];
                    // A missing file returns early, so the dialog stays open.
                    if (!CheckRecentFileExist(fileName))
                        return;
                }
            }

            if (CloseDialog != null)
            {
                CloseDialog(fileName, null);
            }
        }

        /// <summary>
        /// Checks the recent file exist.
        /// </summary>
        /// <param name="fileName"></param>
        private bool CheckRecentFileExist(string fileName)
        {
            // If no message box service is available, this returns false without showing anything
            // and without removing the path.
            if (!File.Exists(fileName))
            {
                IMessageBoxService messageBoxService = ServiceContainer.Instance.GetService<IMessageBoxService>();
                if (messageBoxService == null)
                    return false;
                messageBoxService.Show(ResourceLocator.GetResourceString("Msg_RecentFileDoesNotExist"),
                                       ResourceLocator.GetResourceString("Title_FileError"));
                // The missing path is removed from the recent list.
                _recentListService.RemoveItem(fileName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the open file dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns></returns>
        protected virtual DialogResult ShowOpenFileDialog(OpenFileDialog dialog)
        {
            // Protected and virtual, so a derived class can return a result without showing a real
            // dialog.
            return dialog.ShowDialog();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Subscribes to recent EDID files change event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "IMostRecentProjectsXmlService")]
        private void SubscribeToRecentEDIDFilesChangeEvent()
        {
            _recentListService = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();
            // When the service is missing, the problem is reported through ExceptionHandlerService
            // instead of thrown, and the list stays empty.
            if (_recentListService != null)
            {
                _recentListService.ItemAdded += new Action<String>(recentListService_ItemAdded);
                _recentListService.ItemRemoved += new Action<String>(recentListService_ItemRemoved);
            }
            else
            {
                ExceptionHandlerService.HandleException(
                    new InvalidOperationException("IMostRecentProjectsXmlService service is not available in service container." +
                        "It will cause missing of Recently opened or saved EDID files list in Welcome Window"));
            }
        }

        /// <summary>
        /// Unsubscribes to recent EDID files change event.
        /// </summary>
        private void UnsubscribeToRecentEDIDFilesChangeEvent()
        {
            // The service is looked up again; removing fresh delegates detaches the handlers
            // because delegates compare equal by target and method.
            _recentListService = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();
            if (_recentListService != null)
            {
                _recentListService.ItemAdded -= new Action<String>(recentListService_ItemAdded);
                _recentListService.ItemRemoved -= new Action<String>(recentListService_ItemRemoved);
            }
        }

        /// <summary>
        /// Recents the list service_ item removed.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void recentListService_ItemRemoved(String obj)
        {
            // The removed path is ignored; the whole list is rebuilt.
            UpdateRecentFilesList();
        }

        /// <summary>
        /// Recents the list service_ item added.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void recentListService_ItemAdded(String obj)
        {
            // The added path is ignored as well; the list is rebuilt the same way.
            UpdateRecentFilesList();
        }

        /// <summary>
        /// Updates the recent files list.
        /// </summary>
        private void UpdateRecentFilesList()
        {
            // The list is cleared and refilled. For example, the paths "D:\a\one.bin" and
            // "D:\a\two.edid" become "one" and "two", at the same indexes as in RecentItems, which
            // the open command relies on.
            RecentEDIDFiles.Clear();
            // If the service is not available, the list is simply left empty.
            _recentListService = ServiceContainer.Instance.GetService<IMostRecentProjectsXmlService>();
            if (_recentListService != null)
            {
                foreach (string filePath in _recentListService.RecentItems())
                {
                    RecentEDIDFiles.Add(Path.GetFileNameWithoutExtension(filePath));
                }
            }
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Performs additional custom processes before calling Dispose().
        /// </summary>
        protected override void CleanUp()
        {
            // Removing the handlers keeps the service's events from holding on to this view model
            // and refreshing it after disposal.
            UnsubscribeToRecentEDIDFilesChangeEvent();
        }

        #endregion Clean up
    }
}
