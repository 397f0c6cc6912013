/*
 * Keeps in-memory lists of library and favorite EDIDs taken from the library service, and passes
 * the service's change notifications on through its own two events. The constructor starts a
 * background load, which fills each list only when the service reports that list as Stable, and
 * then subscribes to the service so that every later activity event reloads the matching list.
 * Readers get sorted views from the two Get methods, and the available view is also filtered by
 * folder and de-duplicated. UpdateFavorites edits the favorites list in place, asks the service to
 * save it with this object as sender, and raises OnFavortiesActivity. The favorites subscription
 * skips events whose sender is an EDIDLibrarySingleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RENRILIA.EDIDManager.II.Comparer;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Contracts.Singleton;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDManager.II.Singletons
{

    /// <summary>
    /// Singleton holding the EDID Library and Favorites collections
    /// </summary>
    public class EDIDLibrarySingleton : IEDIDLibrarySingleton
    {

        #region Singleton Pattern

        /// <summary>
        /// The field is volatile so the unlocked null check in Instance reads the latest published
        /// reference.
        /// </summary>
        private static volatile EDIDLibrarySingleton _mInstance;
        private static readonly object SyncRoot = new Object();

        public static EDIDLibrarySingleton Instance
        {
            get
            {
                if (_mInstance == null) // Don't lock if instance exists (performance|blocking)
                {
                    lock (SyncRoot)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance while this one waited.
                        if (_mInstance == null)
                        {
                            _mInstance = new EDIDLibrarySingleton();
                        }
                    }
                }

                return _mInstance;
            }
        }
        #endregion

        /// <summary>
        /// Library reloads replace this list with a new one, while UpdateFavorites changes the
        /// favorites list in place.
        /// </summary>
        private List<IEDIDVM> _mAvailableEDIDCollection = new List<IEDIDVM>();
        private List<IEDIDVM> _mFavoriteEDIDCollection = new List<IEDIDVM>();
        /// <summary>
        /// Scope passed to the service on every library load; GetAvailableEDIDCollection narrows
        /// the result further by folder.
        /// </summary>
        private EDIDLibraryFolders _mLibraryScope = EDIDLibraryFolders.All;

        #region Events
        public event EventHandler<EDIDLibraryActivityEventArgs> OnLibraryActivity;
        public event EventHandler<EDIDLibraryActivityEventArgs> OnFavortiesActivity;
        #endregion

        /// <summary>
        /// The load is started but not awaited, so the lists may still be empty when the
        /// constructor returns.
        /// </summary>
        public EDIDLibrarySingleton()
        {
            TryInitializeLibrariesAsync();

            InitializeLibraryServiceSubscriptions();
        }

        /// <summary>
        /// Because this is async void, exceptions from the task are caught here and only written to
        /// the console. Events raised inside the task fire on a thread-pool thread.
        /// </summary>
        private async void TryInitializeLibrariesAsync()
        {
            try
            {
                await Task.Run(() =>
                {
                    var libraryService = ServiceContainer.Instance.GetService<IEDIDLibraryService>();
                    // If the service is not Stable yet, the list stays empty until a later service
                    // event reloads it.
                    if (libraryService.CurrentLibraryStatus == EDIDLibraryActivityEventArgs.Status.Stable)
                    {
                        _mAvailableEDIDCollection = libraryService.GetLibraryEDIDs(_mLibraryScope).ToList<IEDIDVM>();
                        OnLibraryActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, EDIDLibraryActivityEventArgs.Status.InitCompleted, EDIDLibraryActivityEventArgs.ChangeType.Multiple));
                    }

                    if (libraryService.CurrentFavoriteStatus == EDIDLibraryActivityEventArgs.Status.Stable)
                    {
                        _mFavoriteEDIDCollection = libraryService.GetFavoriteEDIDs().ToList<IEDIDVM>();
                        OnFavortiesActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, EDIDLibraryActivityEventArgs.Status.InitCompleted, EDIDLibraryActivityEventArgs.ChangeType.Multiple));
                    }

                    return false;
                });
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception occured in TryInitializeLibrariesAsync() in EDIDLibrarySingleton " + err);
            }
        }

        private void InitializeLibraryServiceSubscriptions()
        {
            var libraryService = ServiceContainer.Instance.GetService<IEDIDLibraryService>();
            libraryService.OnLibraryActivity += (s, e) =>
            {
                // A sender that is not the library service is dropped without a reload.
                var service = s as IEDIDLibraryService;
                if (service == null)
                {
                    return;
                }

                // Every library event reloads the whole list, whatever its kind, before the
                // original sender and arguments are passed on unchanged.
                _mAvailableEDIDCollection = service.GetLibraryEDIDs(_mLibraryScope).ToList<IEDIDVM>();
                OnLibraryActivity?.Invoke(s, e);
            };

            libraryService.OnFavoritesActivity += (s, e) =>
            {
                // This change was already applied to the list by UpdateFavorites, so reloading it
                // is skipped.
                if (s is EDIDLibrarySingleton)
                {
                    return;
                }
                var service = s as IEDIDLibraryService;
                if (service == null)
                {
                    return;
                }

                _mFavoriteEDIDCollection = service.GetFavoriteEDIDs().ToList<IEDIDVM>();
                OnFavortiesActivity?.Invoke(s, e);
            };
        }
        /// <summary>
        /// Returns a deferred query over the list that was current at call time; filtering and
        /// sorting run only when it is enumerated.
        /// </summary>
        public IEnumerable<IEDIDVM> GetAvailableEDIDCollection(EDIDLibraryFolders libraryScope)
        {
            string selectedPath = null;
            switch (libraryScope)
            {
                case EDIDLibraryFolders.None:
                    // None gives an empty result, and any scope value not listed here throws.
                    return Enumerable.Empty<IEDIDVM>();
                case EDIDLibraryFolders.Downloads:
                    selectedPath = EdidManagerGlobal.Paths.DownloadsFolder;
                    break;
                case EDIDLibraryFolders.LanterexFactoryDefault:
                    selectedPath = EdidManagerGlobal.Paths.LanterexFactoryDefaultFolder;
                    break;
                case EDIDLibraryFolders.All:
                    selectedPath = EdidManagerGlobal.Paths.EDIDLibrary;
                    break;
                default:
                    throw new Exception(libraryScope.ToString() + " is not handled in GetAvailableEDIDCollection");
            }

            // Contains is a substring match, so an EDID is kept when the folder path appears
            // anywhere in its file path.
            var returnValue = _mAvailableEDIDCollection

                                // Keep only EDIDs from the selected folder
                                .Where(edid => edid.FilePath.Contains(selectedPath))

                                // Sort by Resolutions, Audio Rate, and Video Rate
                                .OrderBy(edid => !edid.IsHDTVResolution)
                                .ThenByDescending(edid => edid.HorizontalResolution)
                                .ThenByDescending(edid => edid.VerticalResolution)
                                .ThenBy(edid => edid.IsInterlaced)
                                .ThenByDescending(edid => edid.RefreshRates.First())
                                .ThenByDescending(edid => edid.AudioFormatRank)
                                .ThenByDescending(edid => edid.VideoFormatRank)
                                .GroupBy(edid => edid)
                                .Select(edidGroup => edidGroup.FirstOrDefault())
                                .Distinct(new EDIDEqualityComparer());

            return returnValue;
        }
        /// <summary>
        /// Uses the same ordering as the available view, but applies no folder filter and no
        /// de-duplication.
        /// </summary>
        public IEnumerable<IEDIDVM> GetFavoriteEDIDCollection()
        {
            return _mFavoriteEDIDCollection

                // Sort by Resolutions, Refresh, Audio Rate, and Video Rate
                .OrderBy(edid => !edid.IsHDTVResolution)
                .ThenByDescending(edid => edid.HorizontalResolution)
                .ThenByDescending(edid => edid.VerticalResolution)
                .ThenBy(edid => edid.IsInterlaced)
                .ThenByDescending(edid => edid.RefreshRates.First())
                .ThenByDescending(edid => edid.AudioFormatRank)
                .ThenByDescending(edid => edid.VideoFormatRank);
        }

        /// <summary>
        /// Updates the collection of Favorites
        /// </summary>
        /// <param name="changeType"></param>
        /// <param name="edid"></param>
        public void UpdateFavorites(ChangeType changeType, IEDIDFileVM edid)
        {
            // A null EDID is ignored, and no event is raised.
            if (edid == null)
            {
                return;
            }

            var libraryService = ServiceContainer.Instance.GetService<IEDIDLibraryService>();
            switch (changeType)
            {
                case ChangeType.Add:
                    // For a duplicate add, the ChangedAdd event is still raised but nothing is
                    // saved. The cast throws if edid does not implement IEDIDVM.
                    if (_mFavoriteEDIDCollection.Contains((IEDIDVM)edid))
                    {
                        OnFavortiesActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, EDIDLibraryActivityEventArgs.Status.ChangedAdd, EDIDLibraryActivityEventArgs.ChangeType.Single, new List<IEDIDFileVM>(new[] { edid })));
                        return;
                    }
                    _mFavoriteEDIDCollection.Add((IEDIDVM)edid);
                    // Passing this as sender lets the favorites subscription tell this object's
                    // own changes apart from others.
                    libraryService.SerializeFavoriteEDIDsAsync(this, GetAllFavoritesAsIEDIDFileEnumerable());
                    OnFavortiesActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, EDIDLibraryActivityEventArgs.Status.ChangedAdd, EDIDLibraryActivityEventArgs.ChangeType.Single, new List<IEDIDFileVM>(new[] { edid })));
                    break;
                case ChangeType.Remove:
                    // Removing an EDID that is not in the list changes nothing, but the list is
                    // still saved and ChangedRemove is still raised.
                    _mFavoriteEDIDCollection.Remove((IEDIDVM)edid);
                    libraryService.SerializeFavoriteEDIDsAsync(this, GetAllFavoritesAsIEDIDFileEnumerable());
                    OnFavortiesActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, EDIDLibraryActivityEventArgs.Status.ChangedRemove, EDIDLibraryActivityEventArgs.ChangeType.Single, new List<IEDIDFileVM>(new[] { edid })));

                    // Once the last favorite has been removed, the service is asked to reset
                    // favorites to their defaults.
                    if (!GetAllFavoritesAsIEDIDFileEnumerable().Any())
                    {
                        libraryService.ResetFavoritesToDefaultAsync();
                    }
                    break;
            }
        }

        /// <summary>
        /// The `as` cast yields null for entries that are not IEDIDFileVM, so those entries still
        /// count toward Any().
        /// </summary>
        private IEnumerable<IEDIDFileVM> GetAllFavoritesAsIEDIDFileEnumerable()
        {
            return _mFavoriteEDIDCollection.Select(edid => edid as IEDIDFileVM);
        }
    }
}
