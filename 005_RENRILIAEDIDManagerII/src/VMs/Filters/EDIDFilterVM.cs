/*
 * Builds a four-column EDID filter over the distinct EDIDs drawn from the repository's available,
 * favorite and output collections. The columns filter on resolution, refresh rate, video format
 * and audio format. Library and favorites activity from the singleton, and byte changes on each
 * output's EDID, become create, added or removed arguments that UpdateFilters pushes into the
 * columns' option lists. When a user picks in a column, that column gets a rank recording
 * selection order, SelectionState tracks the latest rank, and the columns ranked after it are
 * re-evaluated against the EDIDs that still match. CleanUp detaches every subscription made here
 * and disposes the columns.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Comparer;
using RENRILIA.EDIDManager.II.Singletons;
using RENRILIA.EDIDManager.II.VMs.Event_Args;
using RENRILIA.EDIDManager.II.VMs.Filters.Strategy;
using RENRILIA.EDIDManager.II.VMs.Filters.Sort_Comparers;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs.Filters;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.EDIDManager.II.Factory;

namespace RENRILIA.EDIDManager.II.VMs.Filters
{
    public class EDIDFilterVM : ViewModelBase, IEDIDFilterVM
    {
        /// <summary>
        /// ShouldFilter and ShouldOptionFilter read elements 0 to 3 by index, so the list must hold
        /// at least four columns in the order InitializeColumns adds them.
        /// </summary>
        private IList<FilterColumnVM> _Columns = new List<FilterColumnVM>();

        /// <summary>
        /// UpdateFilters compares each column's Name against these to choose which EDID property
        /// decides whether a removal reaches that column.
        /// </summary>
        private readonly string RESOLUTION;
        private readonly string REFRESH_RATE;
        private readonly string VIDEO_FORMAT;
        private readonly string AUDIO_FORMAT;

        /// <summary>
        /// Rank of the most recently selected column, or unfiltered after a clear; re_evaluate
        /// updates only columns ranked above it, and ShouldOptionFilter asks the column whose rank
        /// equals it.
        /// </summary>
        private FilterColumnVM.eState SelectionState;
        #region Events
        /// <summary>
        /// Raised after a column's rank is recomputed and before the dependent columns are
        /// re-evaluated; the argument is the column that changed.
        /// </summary>
        public event EventHandler<FilterColumnVM> OnSelectionChanged;
        #endregion

        #region Properties   
        public CommandControl ClearCommand { get; set; }
        public IList<FilterColumnVM> Columns => _Columns;
        public IEnumerable<FilterColumnVM> AllColumns => _Columns;
        public IEDIDDataRepositoryVM EDIDData { get; private set; }
        public FilterViewFlags FilterFlags { get; set; }
        #endregion

        #region Constructor
        public EDIDFilterVM(IEDIDDataRepositoryVM edidData)
        {
            if (edidData == null)
            {
                throw new ArgumentNullException("edidData cannot be null.");
            }

            EDIDData = edidData;
            
            RESOLUTION = "Resolution";
            REFRESH_RATE = "Refresh Rate";
            VIDEO_FORMAT = "Video Format";
            AUDIO_FORMAT = "Audio Format";

            // Columns must exist before events are attached and before the initial create pass,
            // because every handler ends in UpdateFilters, which iterates Columns.
            InitializeColumns();
            InitializeEvents();
            InitializeFilterOptions();
            InitializeCommands();
        }
        #endregion

        #region InitializeProperties
        protected virtual void InitializeFilterOptions()
        {
            // The list only tests for emptiness; the create argument queries GetAllEDIDs again, so
            // the columns see the collections as they are when they enumerate it.
            var allEDIDs = GetAllEDIDs()?.ToList();
            if (allEDIDs != null && allEDIDs.Any())
            {
                //We need to consider Output EDIDs
                UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.create, GetAllEDIDs()));
            }
        }

        private void InitializeColumns()
        {
            #region InitializeColumn

            // Each column pairs a strategy that derives its option values from an EDID with a
            // comparer that sorts them; this add order fixes indices 0 to 3.
            this.Columns.Add(new FilterColumnVM(RESOLUTION, new ResolutionStrategy(), new EDIDIIResolutionSortComparer()));
            this.Columns.Add(new FilterColumnVM(REFRESH_RATE, new RefreshRateStrategy(), new EDIDIIRefreshRateSortComparer()));
            this.Columns.Add(new FilterColumnVM(VIDEO_FORMAT, new VideFormatStrategy(), new EDIDIIVideoFormatSortComparer()));
            this.Columns.Add(new FilterColumnVM(AUDIO_FORMAT, new AudioFormatStrategy(), new EDIDIIAudioFormatSortComparer()));

            foreach (var item in this.Columns.ToList())
            {
                item.OnSelectionChanged += Column_OnSelectionChanged;
            }

            this.RaisePropertyChanged(() => this.Columns);
            this.RaisePropertyChanged(() => this.AllColumns);

            #endregion
        }

        private void InitializeCommands()
        {
            ClearCommand = new CommandControl();
            ClearCommand.CommandReceiver = new CommandReceiverDelegate(this.ClearHandler);
        }

        private void InitializeEvents()
        {
            // The singleton outlives this view model, so these handlers stay attached until
            // CleanUp removes them.
            EDIDLibrarySingleton.Instance.OnLibraryActivity += Instance_OnLibraryActivity;
            EDIDLibrarySingleton.Instance.OnFavortiesActivity += Instance_OnFavortiesActivity;

            // Only outputs present now are watched; CleanUp walks OutputCollection the same way to
            // detach.
            foreach (var output in EDIDData.OutputCollection.ToList())
            {
                output.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged += EDIDData_OnModelValueChanged;
            }
        }
        #endregion

        #region System events

        /// <summary>
        /// The new EDID's options are added only if no EDID in the current set already equals it.
        /// The old EDID's options are removed only if none still equals it. An empty EDID built
        /// from either byte array is ignored.
        /// </summary>
        private void EDIDData_OnModelValueChanged(object sender, ModelValueChangedArgs<byte[]> e)
        {
            var newEDID = EDIDVMFactory.CreateEDIDVM(e.NewValue);
            if (!(newEDID is EmptyEDIDFileVM) && !GetAllEDIDs().Contains(newEDID, new EDIDEqualityComparer()))
            {
                this.UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.added, GetAsIEnumerable(newEDID)));
            }

            var oldEDID = EDIDVMFactory.CreateEDIDVM(e.OldValue);
            if (!(oldEDID is EmptyEDIDFileVM) && !GetAllEDIDs().Contains(oldEDID, new EDIDEqualityComparer()))
            {
                this.UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.removed, GetAsIEnumerable(oldEDID)));
            }
        }
        /// <summary>
        /// Handles the OnFavorites event of the instance control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EDIDLibraryActivityEventArgs"/> instance containing the event data.</param>
        private void Instance_OnFavortiesActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            // ChangedAdd forwards the whole changed collection, ChangedRemove looks only at its
            // first entry, InitCompleted rebuilds from the full current set, and other states do
            // nothing.
            switch (e.State)
            {
                case EDIDLibraryActivityEventArgs.Status.ChangedAdd:
                    UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.added, e.ChangedEDIDCollection));
                    break;
                case EDIDLibraryActivityEventArgs.Status.ChangedRemove:
                    // A removed EDID is passed on only when no remaining EDID equals it under
                    // EDIDEqualityComparer, since a copy left in available, favorites or outputs
                    // still needs its options.
                    var vm = e.ChangedEDIDCollection.FirstOrDefault();
                    if (!(vm is EmptyEDIDFileVM) && !GetAllEDIDs().Contains(vm, new EDIDEqualityComparer()))
                    {
                        UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.removed, GetAsIEnumerable(vm)));
                    }
                    break;
                case EDIDLibraryActivityEventArgs.Status.InitCompleted:
                    UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.create, GetAllEDIDs()));
                    break;
                default:
                    break;
            }
        }

        private void Instance_OnLibraryActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            // Same mapping as the favorites handler.
            switch (e.State)
            {
                case EDIDLibraryActivityEventArgs.Status.ChangedAdd:
                    UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.added, e.ChangedEDIDCollection));
                    break;
                case EDIDLibraryActivityEventArgs.Status.ChangedRemove:
                    var vm = e.ChangedEDIDCollection.FirstOrDefault();
                    // A null first entry is skipped here before the equality check, including the
                    // null FirstOrDefault returns for an empty collection.
                    if (vm != null)
                    {
                        if (!(vm is EmptyEDIDFileVM) && !GetAllEDIDs().Contains(vm, new EDIDEqualityComparer()))
                        {
                            UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.removed, GetAsIEnumerable(vm)));
                        }
                    }
                    break;
                case EDIDLibraryActivityEventArgs.Status.InitCompleted:
                    UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.create, GetAllEDIDs()));
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region EDIDllection
        /// <summary>
        /// Gets as IEnumerable.
        /// </summary>
        /// <param name="edid">The edid.</param>
        /// <returns></returns>
        protected virtual IEnumerable<IEDIDVM> GetAsIEnumerable(IEDIDVM edid)
        {
            // Iterator, so the single-item sequence is produced lazily on each enumeration.
            yield return edid;
        }

        /// <summary>
        /// EDIDs that pass every column's current selection; the Where is deferred, so the result
        /// depends on the selections in force when it is enumerated.
        /// </summary>
        private IEnumerable<IEDIDVM> GetAllFilterEDIDs()
        {
            var allEDIDs = GetAllEDIDs();

            return allEDIDs.Where(ShouldFilter);
        }

        protected virtual IEnumerable<IEDIDVM> GetAllEDIDs()
        {
            // Duplicates across the three collections collapse to the first occurrence under
            // EDIDEqualityComparer. An EDID is dropped if it is empty, has zero horizontal or
            // vertical resolution, or its first refresh rate is 0. An empty RefreshRates list
            // yields 0 and is dropped, but a null list yields null, which 0d.Equals does not
            // match, so that EDID stays. Table nodes skip the format test; others need non-zero
            // audio and video ranks.
            var allEDIDs = 
                EDIDData.
                AvailableEDIDCollection.
                Concat(EDIDData.FavoriteEDIDCollection).
                Concat(EDIDData.OutputEDIDCollection).
                Distinct(new EDIDEqualityComparer()).
                Where(edid => !(edid is EmptyEDIDFileVM) && 
                    edid.HorizontalResolution != 0 &&
                    edid.VerticalResolution != 0 &&
                    !0d.Equals(edid?.RefreshRates?.FirstOrDefault()) &&
                    (edid is IEDIDTableNodeVM || (edid.AudioFormatRank != 0 && edid.VideoFormatRank != 0)));
            // The query is deferred: each enumeration re-reads the three collections, which is why
            // callers call this again rather than keep a result.
            return allEDIDs;
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Clears every ranked column without keeping selections; the reset runs on a pool thread
        /// and this handler returns before it finishes.
        /// </summary>
        public void ClearHandler(object sender)
        {
            ResetColumnsAfterAsync(FilterColumnVM.eState.unfiltered, false);
        }
        private async void ResetColumnsAfterAsync(FilterColumnVM.eState state, bool maintainSelection = true)
        {
            // The threshold passed on is unfiltered, so every ranked column is reset;
            // maintainSelection is passed through unchanged.
            await Task.Run(() => { this.ResetColumnsAfter(FilterColumnVM.eState.unfiltered, maintainSelection); });
        }
        /// <summary>
        /// Resets each column whose rank is above state, then returns SelectionState to unfiltered
        /// whatever state was.
        /// </summary>
        private void ResetColumnsAfter(FilterColumnVM.eState state, bool maintainSelection = true)
        {
            foreach (var column in this.Columns.ToList())
            {
                if (column.SelectionState > state)
                {
                    column.Reset(maintainSelection);
                }
            }
            SelectionState = FilterColumnVM.eState.unfiltered;
        }
        #endregion

        #region Public Methods
        public bool AreDefaultsSelected()
        {
            // True only when every column's selected item equals its default item.
            var status = Columns.All(item => item.SelectedItem.Equals(item.DefaultItem));
            return status;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Recomputes the changed column's rank and publishes the change. It then re-evaluates the
        /// columns after the current rank against EDIDs that pass all columns and the current
        /// rank's column.
        /// </summary>
        private void Column_OnSelectionChanged(object sender, IColumnItem e)
        {
            FilterColumnVM selectedColumn = sender as FilterColumnVM;

            var newState = GetColumnNewState(selectedColumn);

            // An unfiltered result leaves both ranks as GetColumnNewState set them, since that
            // method already adjusts them when a column returns to its default.
            if (newState != FilterColumnVM.eState.unfiltered)
            {
                SelectionState = newState;
                selectedColumn.SelectionState = SelectionState;
            }

            OnSelectionChanged?.Invoke(this, selectedColumn);

            // The sequence is lazy and is enumerated inside the columns' UpdateFilters, so it
            // reflects the rank update above.
            UpdateFilters(new EDIDFilterArgs(EDIDFilterArgs.eChangeType.re_evaluate, GetSelectedOptionEDIDs()));
        }
        #endregion

        #region Public methods
        private IEnumerable<IEDIDVM> GetSelectedOptionEDIDs()
        {
            var selectedOptionEDIDs = GetAllFilterEDIDs().Where(ShouldOptionFilter);

            return selectedOptionEDIDs;
        }

        /// <summary>
        /// Returns the verdict of the column whose rank equals SelectionState. If none matches, the
        /// EDID passes. If several match, such as several unranked columns while SelectionState is
        /// unfiltered, the last in column order decides. Null never passes.
        /// </summary>
        public bool ShouldOptionFilter(IEDIDVM edid)
        {
            if (edid == null)
            {
                return false;
            }

            bool status = true;

            if (SelectionState == Columns.ElementAt(0).SelectionState)
            {
                status = Columns.ElementAt(0).ShouldFilter(edid);
            }
            if (SelectionState == Columns.ElementAt(1).SelectionState)
            {
                status = Columns.ElementAt(1).ShouldFilter(edid);
            }
            if (SelectionState == Columns.ElementAt(2).SelectionState)
            {
                status = Columns.ElementAt(2).ShouldFilter(edid);
            }
            if (SelectionState == Columns.ElementAt(3).SelectionState)
            {
                status = Columns.ElementAt(3).ShouldFilter(edid);
            }
            return status;
        }

        public virtual bool ShouldFilter(IEDIDVM edid)
        {
            if (edid == null)
            {
                return false;
            }

            // An EDID passes only when it matches the selection in all four columns; evaluation
            // stops at the first column that rejects it.
            return Columns.ElementAt(0).ShouldFilter(edid) &&
                Columns.ElementAt(1).ShouldFilter(edid) &&
                Columns.ElementAt(2).ShouldFilter(edid) &&
                Columns.ElementAt(3).ShouldFilter(edid);
        }

        /// <summary>
        /// Determines whether this instance [can filter the specified edid].
        /// </summary>
        /// <param name="edidOutput">The edid output.</param>
        /// <returns></returns>
        public virtual bool ShouldFilter(IEDIDOutputVM edidOutput)
        {
            if (edidOutput == null)
            {
                return false;
            }

            // Unwraps the output's EDID; any missing link yields null, which the overload above
            // rejects.
            return ShouldFilter(edidOutput?.EDIDContent?.EDIDParameter?.EDID);
        }
        #endregion

        #region Private implementation
        /// <summary>
        /// Example: Resolution is ranked first, Audio second, Video third, and Resolution goes back
        /// to default. Audio then moves to first, Video to second, Resolution becomes unfiltered,
        /// and SelectionState becomes Video's rank.
        /// </summary>
        private FilterColumnVM.eState GetColumnNewState(FilterColumnVM changedColumn)
        {
            FilterColumnVM.eState newState = FilterColumnVM.eState.unfiltered;

            if (changedColumn.SelectedItem.Equals(changedColumn.DefaultItem))
            {
                if (changedColumn.SelectionState != FilterColumnVM.eState.unfiltered)
                {
                    SelectionState = changedColumn.SelectionState;
                    foreach (var item in Columns.ToList())
                    {
                        // Every column ranked after the one being removed moves down one rank, so
                        // the ranks stay consecutive.
                        if (item.SelectionState > changedColumn.SelectionState)
                        {
                            item.SelectionState -= 1;
                        }
                    }
                    changedColumn.SelectionState = FilterColumnVM.eState.unfiltered;
                    // Reset(true) keeps the selection, which is already the default item here.
                    changedColumn.Reset(true);
                    // The highest remaining rank becomes current.
                    this.SelectionState = this.Columns.Max(item => item.SelectionState);
                }
                else
                {
                    // A default picked in a column that was never ranked moves nothing:
                    // SelectionState is resynced to the highest rank and unfiltered is returned.
                    this.SelectionState = this.Columns.Max(item => item.SelectionState);
                    changedColumn.SelectionState = FilterColumnVM.eState.unfiltered;
                    newState = FilterColumnVM.eState.unfiltered;
                }
            }
            else
            {
                if (changedColumn.SelectionState != FilterColumnVM.eState.unfiltered)
                {
                    // A column that is already ranked keeps its place in the order when its choice
                    // changes.
                    newState = changedColumn.SelectionState;
                }
                else
                {
                    // A newly ranked column goes after all the others. With two other columns
                    // ranked, iCount is 2 and the column gets the rank whose enum value is 3.
                    int iCount = 0;
                    foreach (var colItem in Columns.ToList())
                    {
                        if (!changedColumn.Name.Equals(colItem.Name))
                        {
                            if (!colItem.SelectionState.Equals(FilterColumnVM.eState.unfiltered))
                            {
                                iCount++;
                            }
                        }
                    }

                    // With four columns, at most three others can be ranked; a higher count means
                    // the list holds more columns than this class indexes.
                    if (iCount < 0 || iCount > 3)
                    {
                        throw new InvalidOperationException("The iCount cannot be less than 0 or greater than 3.");
                    }

                    newState = (FilterColumnVM.eState)(iCount + 1);
                }
            }

            return newState;
        }

        private void UpdateFilters(EDIDFilterArgs args)
        {
            // Locks on the column list's SyncRoot so concurrent calls don't interleave column
            // updates; every change kind runs under the lock.
            lock ((Columns as System.Collections.ICollection).SyncRoot)
            {
                switch (args.Type)
                {
                    case EDIDFilterArgs.eChangeType.removed:
                        #region UpdateRemoves
                        foreach (var item in Columns.ToList())
                        {
                            // The foreach casts each changed item to IEDIDFileVM, so the
                            // collection must hold only that type or an InvalidCastException is
                            // thrown.
                            foreach (IEDIDFileVM edid in args.ChangedCollection)
                            {
                                // A column gets the removal only when no EDID left in the current
                                // set shares the value it shows. Example: removing a 1920x1080 60
                                // Hz EDID while a 1920x1080 30 Hz one remains keeps the Resolution
                                // option. It removes the refresh-rate option if no other EDID has
                                // the same refresh-rate text.
                                if (item.Name.Equals(RESOLUTION))
                                {
                                    if (!GetAllEDIDs().Any(edidItem => edidItem.HorizontalResolution.Equals(edid.HorizontalResolution) && edidItem.VerticalResolution.Equals(edid.VerticalResolution)))
                                    {
                                        var filterArgs = new EDIDFilterArgs(args.Type, new List<IEDIDFileVM>() { edid });
                                        item.UpdateFilters(filterArgs);
                                    }
                                }
                                else if (item.Name.Equals(REFRESH_RATE))
                                {
                                    if (!GetAllEDIDs().Any(edidItem => edidItem.RefreshRateToString.Equals(edid.RefreshRateToString)))
                                    {
                                        var filterArgs = new EDIDFilterArgs(args.Type, new List<IEDIDFileVM>() { edid });
                                        item.UpdateFilters(filterArgs);
                                    }
                                }
                                else if (item.Name.Equals(VIDEO_FORMAT))
                                {
                                    if (!GetAllEDIDs().Any(edidItem => edidItem.VideoFormatRank.Equals(edid.VideoFormatRank)))
                                    {
                                        var filterArgs = new EDIDFilterArgs(args.Type, new List<IEDIDFileVM>() { edid });
                                        item.UpdateFilters(filterArgs);
                                    }
                                }
                                else if (item.Name.Equals(AUDIO_FORMAT))
                                {
                                    if (!GetAllEDIDs().Any(edidItem => edidItem.AudioFormatRank.Equals(edid.AudioFormatRank)))
                                    {
                                        var filterArgs = new EDIDFilterArgs(args.Type, new List<IEDIDFileVM>() { edid });
                                        item.UpdateFilters(filterArgs);
                                    }
                                }
                            }
                        }
                        #endregion

                        break;
                    // Create and added both hand the whole argument to every column unchanged.
                    case EDIDFilterArgs.eChangeType.create:
                    case EDIDFilterArgs.eChangeType.added:
                        #region Update Adds
                        foreach (var item in Columns.ToList())
                        {
                            item.UpdateFilters(args);
                        }
                        #endregion
                        break;
                    case EDIDFilterArgs.eChangeType.re_evaluate:
                        #region Update Selection
                        foreach (var item in Columns.ToList())
                        {
                            // Columns ranked at or before the current one keep their options, and
                            // later or unranked columns are narrowed. Example: with Resolution
                            // first, Refresh Rate second and SelectionState second, only Video
                            // Format and Audio Format are updated.
                            if (item.SelectionState > this.SelectionState || item.SelectionState == FilterColumnVM.eState.unfiltered)
                            {
                                item.UpdateFilters(args);
                            }
                        }
                        #endregion
                        break;
                    default:
                        throw new InvalidOperationException($"{args.Type}is not handled in OnContentChanged method in EDIDFilterVM");
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Detaches from the singleton, the outputs and the columns before EDIDData is cleared,
        /// since the output loop reads EDIDData. Afterwards Columns is null, so any later
        /// UpdateFilters or ShouldFilter call throws.
        /// </summary>
        protected override void CleanUp()
        {
            //Library Events
            RENRILIA.EDIDManager.II.Singletons.EDIDLibrarySingleton.Instance.OnLibraryActivity -= Instance_OnLibraryActivity;
            RENRILIA.EDIDManager.II.Singletons.EDIDLibrarySingleton.Instance.OnFavortiesActivity -= Instance_OnFavortiesActivity;
            foreach (var output in EDIDData.OutputCollection.ToList())
            {
                output.EDIDContent.EDIDParameter.EDID.EDIDData.OnModelValueChanged -= EDIDData_OnModelValueChanged;
            }
            foreach (var item in this.Columns.ToList())
            {
                item.OnSelectionChanged -= Column_OnSelectionChanged;
            }
            base.CleanUp();
            EDIDData = null;
            foreach (var item in this.Columns.ToList())
            {
                item?.Dispose();
            }
            _Columns?.Clear();
            _Columns = null;
        }
        #endregion
    }
}
