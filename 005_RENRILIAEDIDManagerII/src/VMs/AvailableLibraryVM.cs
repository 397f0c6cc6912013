namespace RENRILIA.EDIDManager.II.VMs
{
    using RENRILIA.EDIDManager.II.Comparer;
    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Contracts.Filters;
    using RENRILIA.EDIDManager.II.Contracts.Flags;
    using RENRILIA.EDIDManager.II.Contracts.IO;
    using RENRILIA.EDIDManager.II.Contracts.Operations;
    using RENRILIA.EDIDManager.II.Contracts.Services;
    using RENRILIA.EDIDManager.II.Drag_Drop;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.EDIDManager.II.Services;
    using RENRILIA.EDIDManager.II.Singletons;
    using RENRILIA.EDIDManager.II.VMs.EDID_File;
    using RENRILIA.EDIDManager.II.VMs.Filters;
    using RENRILIA.EDIDManager.II.VMs.Flags;
    using RENRILIA.EDIDManager.II.VMs.Menus;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Helpers;
    using RENRILIA.Infrastructure.Services;
    using RENRILIA.Infrastructure.ViewModels;
    using Lanterex.Windows.Controls.DragDrop;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Class AvailableLibraryVM. This class handles all the functionality for the Available (EDID) Library:
    /// the library EDIDs that pass the filter and the file name search, adding EDIDs to the library,
    /// and bringing a searched EDID or timing into view.
    /// </summary>
    public class AvailableLibraryVM :
        ViewModelBase,
        IEDIDAvailableLibraryVM
    {
        #region Private Fields

        /// <summary>
        /// The filter applied to the available EDIDs.
        /// </summary>
        private IEDIDFilterVM _edidFilterVM;

        /// <summary>
        /// The text the file names are searched for.
        /// </summary>
        private string _searchFileNameText = string.Empty;

        /// <summary>
        /// An EDID asked to be brought into view before the library held it (e.g. a file being saved).
        /// </summary>
        private IEDIDVM _pendingSearchEDID;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableLibraryVM"/> class.
        /// </summary>
        /// <param name="edidData">The edid data.</param>
        /// <param name="edidFilterVM">The edid filter.</param>
        /// <param name="edidAssignment">The edid assignment.</param>
        /// <param name="addEDIDToLibraryOperation">The operation that adds an EDID file to the library.</param>
        public AvailableLibraryVM(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM,
            IEDIDAssignment edidAssignment, IEDIDOperation addEDIDToLibraryOperation)
        {
            EDIDData = edidData ?? throw new ArgumentNullException(nameof(edidData));
            _edidFilterVM = edidFilterVM ?? throw new ArgumentNullException(nameof(edidFilterVM));
            AddEDIDToLibraryOperation = addEDIDToLibraryOperation;

            Init(edidAssignment);
            InitEvents();
        }

        #endregion Constructors

        #region Properties

        public CommandControl OpenLibraryLinkCommand { get; set; }

        public CommandControl BrowseAddLibraryCommand { get; set; }

        public AvailableDragDrop AvailableDragDrop { get; set; }

        public IMenuItem Menu { get; set; }

        public IEDIDDataRepositoryVM EDIDData { get; private set; }

        public IEDIDOperation AddEDIDToLibraryOperation { get; private set; }

        public IEDIDAvailableLibraryViewFlags AvailableLibraryFlags { get; private set; }

        /// <summary>
        /// The folder of the library shown.
        /// </summary>
        public string LibraryLink => GetService<IEDIDLibraryService>().GetLibraryPath(EDIDData.LibraryScope);

        /// <summary>
        /// The text searched for in the EDID file names; empty shows every EDID.
        /// </summary>
        public string SearchFileNameText
        {
            get { return _searchFileNameText; }
            set
            {
                value = value ?? string.Empty;
                if (_searchFileNameText == value)
                {
                    return;
                }

                _searchFileNameText = value;
                RaisePropertyChanged(() => SearchFileNameText);
                RefreshFilter();
            }
        }

        /// <summary>
        /// The library EDIDs (and the device's factory EDIDs) that pass the filter and the search,
        /// sorted as the library is.
        /// </summary>
        public IEnumerable<IEDIDVM> FilteredAvailableEDIDs
        {
            get
            {
                return EDIDData.AvailableEDIDCollection.ToList()
                    .Where(edid => _edidFilterVM.ShouldFilter(edid) && MatchesSearch(edid))
                    .OrderBy(edid => !edid.IsHDTVResolution)
                    .ThenByDescending(edid => edid.HorizontalResolution)
                    .ThenByDescending(edid => edid.VerticalResolution)
                    .ThenBy(edid => edid.IsInterlaced)
                    .ThenByDescending(edid => edid.RefreshRates?.FirstOrDefault() ?? 0d)
                    .ThenByDescending(edid => edid.AudioFormatRank)
                    .ThenByDescending(edid => edid.VideoFormatRank);
            }
        }

        #endregion Properties

        #region Initialization Methods

        private void Init(IEDIDAssignment edidAssignment)
        {
            Menu = new AvailableCopyPasteMenuVM(EDIDData, edidAssignment);
            AvailableDragDrop = new AvailableDragDrop();
            AvailableLibraryFlags = new AvailableLibraryViewFlags();

            OpenLibraryLinkCommand = new CommandControl();
            OpenLibraryLinkCommand.CommandReceiver = new CommandReceiverDelegate(OpenLibraryLinkHandler);

            BrowseAddLibraryCommand = new CommandControl();
            BrowseAddLibraryCommand.CommandReceiver = new CommandReceiverDelegate(BrowseAddLibraryHandler);
        }

        private void InitEvents()
        {
            EDIDLibrarySingleton.Instance.OnLibraryActivity += Library_OnLibraryActivity;
            EDIDData.OnEDIDFileSelectionChanged += EDIDData_OnEDIDFileSelectionChanged;
            _edidFilterVM.OnSelectionChanged += EDIDFilterVM_OnSelectionChanged;
            AvailableDragDrop.AddtoAvailable += AvailableDragDrop_AddtoAvailable;
            GetService<IEDIDLibraryService>().OnSearchAndBringEDIDIntoView += LibraryService_OnSearchAndBringEDIDIntoView;
        }

        #endregion Initialization Methods

        #region Private Methods

        private bool MatchesSearch(IEDIDVM edid)
        {
            if (string.IsNullOrWhiteSpace(SearchFileNameText))
            {
                return true;
            }

            string name = string.IsNullOrEmpty(edid.FilePath) ? edid.TimingsToString : Path.GetFileNameWithoutExtension(edid.FilePath);
            return name != null && name.IndexOf(SearchFileNameText.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void RefreshFilter()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                RaisePropertyChanged(() => FilteredAvailableEDIDs);
                (Menu as AvailableCopyPasteMenuVM)?.ChangeMenuItemsState();
            }, true);
        }

        /// <summary>
        /// Selects the library EDID equal to the EDID searched for, or the first library EDID with the timing
        /// searched for (preferring the EDIDs the filter shows); the search text is cleared when it hides that EDID.
        /// </summary>
        /// <returns>True when an EDID was found and selected.</returns>
        private bool BringIntoView(IEDIDVM searched, EDIDSearchUpdateEventArgs.SearchType type)
        {
            if (searched == null || EDIDData == null)
            {
                return false;
            }

            var available = EDIDData.AvailableEDIDCollection.ToList();

            // The EDIDs the filter shows first, then the ones it hides.
            IEDIDVM found = null;
            foreach (var edids in new[] { available.Where(edid => _edidFilterVM.ShouldFilter(edid)).ToList(), available })
            {
                found = found ?? (type == EDIDSearchUpdateEventArgs.SearchType.Timings
                    ? edids.FirstOrDefault(edid => HasTiming(edid, searched))
                    : EDIDManagerHelper.Locator.LookUpEDID(searched, edids, _edidFilterVM, GetService<IMessageBoxService>()));
            }

            if (found == null)
            {
                return false;
            }

            if (!MatchesSearch(found))
            {
                SearchFileNameText = string.Empty;
            }

            EDIDData.SelectedAvailableEDIDFile = found;
            return true;
        }

        private static bool HasTiming(IEDIDVM edid, IEDIDVM timing)
        {
            return edid.HorizontalResolution == timing.HorizontalResolution &&
                   edid.VerticalResolution == timing.VerticalResolution &&
                   edid.IsInterlaced == timing.IsInterlaced &&
                   Math.Round(edid.RefreshRates?.FirstOrDefault() ?? 0d).Equals(Math.Round(timing.RefreshRates?.FirstOrDefault() ?? 0d));
        }

        #endregion Private Methods

        #region Command Handlers

        private void OpenLibraryLinkHandler(object parameter)
        {
            try
            {
                Process.Start(new ProcessStartInfo(LibraryLink) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                GetService<IMessageBoxService>().Show(ResourceLocator.GetResourceString("MsgBox_FolderNotFound"),
                    ResourceLocator.GetResourceString("Fixed_EDIDMinder"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }

        private void BrowseAddLibraryHandler(object parameter)
        {
            AddEDIDToLibraryOperation?.Execute();
        }

        #endregion Command Handlers

        #region EventHandlers

        private void Library_OnLibraryActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            RefreshFilter();

            if (_pendingSearchEDID != null && e.State == EDIDLibraryActivityEventArgs.Status.ChangedAdd &&
                BringIntoView(_pendingSearchEDID, EDIDSearchUpdateEventArgs.SearchType.EDID))
            {
                _pendingSearchEDID = null;
            }
        }

        private void EDIDData_OnEDIDFileSelectionChanged(object sender, EventArgs e)
        {
            (Menu as AvailableCopyPasteMenuVM)?.ChangeMenuItemsState();
        }

        private void EDIDFilterVM_OnSelectionChanged(object sender, FilterColumnVM e)
        {
            RefreshFilter();
        }

        private void LibraryService_OnSearchAndBringEDIDIntoView(object sender, EDIDSearchUpdateEventArgs e)
        {
            _pendingSearchEDID = null;

            if (!BringIntoView(e.EDID, e.Type) && e.Type == EDIDSearchUpdateEventArgs.SearchType.EDID && e.EDID is IEDIDFileVM)
            {
                _pendingSearchEDID = e.EDID;
            }
        }

        /// <summary>
        /// An output or an EDID file dropped on the library: the output's EDID is saved to the library,
        /// an EDID file the library doesn't hold is copied into the Downloads folder.
        /// </summary>
        private void AvailableDragDrop_AddtoAvailable(object sender, EventArgs e)
        {
            var sourceItem = (sender as DropInfo)?.DragInfo?.SourceItem;

            if (sourceItem is IEDIDOutputVM output)
            {
                output.EDIDContent?.SaveEDID?.Execute(null);
            }
            else if (sourceItem is IEDIDFileVM edidFile && !edidFile.IsNull)
            {
                var libraryService = GetService<IEDIDLibraryService>();

                if (EDIDData.AvailableEDIDCollection.ToList().Contains(edidFile, new EDIDEqualityComparer()))
                {
                    libraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(edidFile);
                    return;
                }

                var copy = edidFile.CopyGetFile(EdidManagerGlobal.Paths.DownloadsFolder);
                if (!(copy is EmptyEDIDFileVM))
                {
                    libraryService.TriggerOnSearchAndBringEDIDIntoViewEvent(copy);
                }
            }
        }

        #endregion EventHandlers

        #region CleanUp

        protected override void CleanUp()
        {
            if (AvailableDragDrop != null)
            {
                AvailableDragDrop.AddtoAvailable -= AvailableDragDrop_AddtoAvailable;
            }

            if (EDIDData != null)
            {
                EDIDLibrarySingleton.Instance.OnLibraryActivity -= Library_OnLibraryActivity;
                EDIDData.OnEDIDFileSelectionChanged -= EDIDData_OnEDIDFileSelectionChanged;
            }

            if (_edidFilterVM != null)
            {
                _edidFilterVM.OnSelectionChanged -= EDIDFilterVM_OnSelectionChanged;
            }

            GetService<IEDIDLibraryService>().OnSearchAndBringEDIDIntoView -= LibraryService_OnSearchAndBringEDIDIntoView;

            base.CleanUp();

            Menu?.Dispose();

            Menu = null;
            AvailableDragDrop = null;
            AddEDIDToLibraryOperation = null;
            EDIDData = null;
            _edidFilterVM = null;
            _pendingSearchEDID = null;
        }

        #endregion
    }
}
