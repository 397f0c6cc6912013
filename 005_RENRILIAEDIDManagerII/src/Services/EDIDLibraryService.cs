/*
 * Keeps two in-memory lists, the EDID files found under the library folders and the favourite
 * EDIDs, both guarded by _syncRoot because watcher events, Task.Run work and callers on other
 * threads all touch them. The constructor scans the folders once and starts the watchers; after
 * that, watcher events add, replace or remove single entries and raise OnLibraryActivity for each
 * one. Favourites are replaced as a whole list and written through EDIDXMLSerializer on a worker
 * task, and each write ends with OnFavoritesActivity. Every getter returns a copy, so callers
 * never see a list change under them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Serializers;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Serializers;
using RENRILIA.EDIDManager.II.VMs.EDID_File;

namespace RENRILIA.EDIDManager.II.Services
{
    /// <summary>
    /// The EDID library on disk: the EDID files in the library folders, kept up to date by folder watchers,
    /// and the favourite EDIDs, kept across runs in an XML file in the favourite EDIDs folder.
    /// The program creates it and adds it to the service container as <see cref="IEDIDLibraryService"/>.
    /// </summary>
    public class EDIDLibraryService : IEDIDLibraryService, IDisposable
    {
        private const string FavoritesFileName = "FavoriteEDIDs.xml";

        /// <summary>
        /// Guards _libraryEDIDs and _favoriteEDIDs; _watchers is touched only while constructing
        /// and in Dispose.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Holds at most one entry per file path, compared by full path ignoring case;
        /// InitializeLibrary and AddOrUpdateEDID both check the path before adding.
        /// </summary>
        private readonly List<IEDIDFileVM> _libraryEDIDs = new List<IEDIDFileVM>();
        private readonly List<FileSystemWatcher> _watchers = new List<FileSystemWatcher>();
        /// <summary>
        /// This list is swapped for a new one rather than edited, always under _syncRoot, so this
        /// class never changes a list after handing it to a save or an event.
        /// </summary>
        private List<IEDIDFileVM> _favoriteEDIDs = new List<IEDIDFileVM>();
        /// <summary>
        /// It is also the lock object in SaveFavorites, so two saves running on worker tasks never
        /// write the file at the same time.
        /// </summary>
        private IEDIDXMLSerializer _favoritesSerializer;

        #region Events
        public event EventHandler<EDIDSearchUpdateEventArgs> OnSearchAndBringEDIDIntoView;
        public event EventHandler<EDIDLibraryActivityEventArgs> OnLibraryActivity;
        public event EventHandler<EDIDLibraryActivityEventArgs> OnFavoritesActivity;
        #endregion

        #region Properties
        public EDIDLibraryActivityEventArgs.Status CurrentLibraryStatus { get; private set; } = EDIDLibraryActivityEventArgs.Status.Uninitialized;

        public EDIDLibraryActivityEventArgs.Status CurrentFavoriteStatus { get; private set; } = EDIDLibraryActivityEventArgs.Status.Uninitialized;
        #endregion

        #region Constructor
        /// <summary>
        /// Reads the library folders and the favourite EDIDs, and starts watching the library folders.
        /// </summary>
        public EDIDLibraryService()
        {
            // The library is read first. Any OnLibraryActivity raised while the constructor runs
            // has no subscriber yet, so a failed scan shows only in CurrentLibraryStatus.
            InitializeLibrary();
            InitializeFavorites();
        }

        private void InitializeLibrary()
        {
            CurrentLibraryStatus = EDIDLibraryActivityEventArgs.Status.InitStarted;

            try
            {
                var folders = GetLibraryFolders();
                // Watchers start before the scan so that a file written during it is not missed;
                // if a watcher adds that file first, the path check below skips the scanned copy.
                StartWatching(folders);

                // The query is lazy: files are read only when enumerated inside the lock below. A
                // file that doesn't read as an EDID is skipped, and a path reached twice is read
                // once.
                var edids = folders
                    .SelectMany(folder => Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
                    .Where(IsEDIDFile)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .Select(EDIDVMFactory.CreateEDIDVM)
                    .Where(edid => !(edid is EmptyEDIDFileVM));

                // Holding the lock for the whole scan makes early watcher events wait until the
                // scanned entries are in.
                lock (_syncRoot)
                {
                    foreach (var edid in edids)
                    {
                        if (!_libraryEDIDs.Any(libraryEDID => IsSamePath(libraryEDID.FilePath, edid.FilePath)))
                        {
                            _libraryEDIDs.Add(edid);
                        }
                    }
                }

                CurrentLibraryStatus = EDIDLibraryActivityEventArgs.Status.Stable;
            }
            catch (Exception e)
            {
                // A missing or unreadable folder ends the scan here; entries already added stay,
                // and watchers already started keep running.
                CurrentLibraryStatus = EDIDLibraryActivityEventArgs.Status.MissingLibrary;
                OnLibraryActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(e, CurrentLibraryStatus, EDIDLibraryActivityEventArgs.ChangeType.Multiple));
            }
        }

        private void InitializeFavorites()
        {
            CurrentFavoriteStatus = EDIDLibraryActivityEventArgs.Status.InitStarted;

            try
            {
                _favoritesSerializer = new EDIDXMLSerializer(Path.Combine(EdidManagerGlobal.Paths.FavoriteEDID, FavoritesFileName));
                // A missing favourites file gives an empty list; a damaged one throws and also
                // leaves the list empty, and the status still reaches Stable.
                _favoriteEDIDs = _favoritesSerializer.Deserialize().ToList();
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDLibraryService, InitializeFavorites :" + e);
                _favoriteEDIDs = new List<IEDIDFileVM>();
            }

            CurrentFavoriteStatus = EDIDLibraryActivityEventArgs.Status.Stable;
        }
        #endregion

        #region Search
        public void TriggerOnSearchAndBringEDIDIntoViewEvent(IEDIDVM edid)
        {
            TriggerOnSearchAndBringEDIDIntoViewEvent(edid, EDIDSearchUpdateEventArgs.SearchType.EDID);
        }

        /// <summary>
        /// This only raises the event, and the search and scrolling are left to its handlers; the
        /// one-argument overload passes SearchType.EDID.
        /// </summary>
        public void TriggerOnSearchAndBringEDIDIntoViewEvent(IEDIDVM edid, EDIDSearchUpdateEventArgs.SearchType type)
        {
            OnSearchAndBringEDIDIntoView?.Invoke(this, new EDIDSearchUpdateEventArgs(edid, type));
        }
        #endregion

        #region Library
        public Task<bool> LibraryContainsAsync(IEDIDFileVM EDID, EDIDLibraryFolders type)
        {
            // Membership uses the EDID view model's Equals, as AddEDIDToLibraryOperation does; a
            // null EDID gives false without scanning.
            return Task.Run(() => EDID != null && GetLibraryEDIDs(type).Any(edid => edid.Equals(EDID)));
        }

        public Task<IEnumerable<IEDIDFileVM>> GetLibraryEDIDsAsync(EDIDLibraryFolders type)
        {
            return Task.Run(() => GetLibraryEDIDs(type));
        }

        /// <summary>
        /// All returns every entry, and any other folder returns the entries strictly beneath it,
        /// subfolders included. An unknown enum value maps to an empty path and gives an empty
        /// result.
        /// </summary>
        public IEnumerable<IEDIDFileVM> GetLibraryEDIDs(EDIDLibraryFolders type)
        {
            string folder = GetLibraryPath(type);
            if (string.IsNullOrEmpty(folder))
            {
                return Enumerable.Empty<IEDIDFileVM>();
            }

            lock (_syncRoot)
            {
                return type == EDIDLibraryFolders.All
                    ? _libraryEDIDs.ToList()
                    : _libraryEDIDs.Where(edid => IsInFolder(edid.FilePath, folder)).ToList();
            }
        }

        public string GetLibraryPath(EDIDLibraryFolders type)
        {
            switch (type)
            {
                case EDIDLibraryFolders.All:
                    return EdidManagerGlobal.Paths.EDIDLibrary;
                case EDIDLibraryFolders.Downloads:
                    return EdidManagerGlobal.Paths.DownloadsFolder;
                case EDIDLibraryFolders.LanterexFactoryDefault:
                    return EdidManagerGlobal.Paths.LanterexFactoryDefaultFolder;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The library root and its two fixed folders (the fixed folders lie inside the root on Windows).
        /// </summary>
        private List<string> GetLibraryFolders()
        {
            var folders = new List<string>();
            // A folder equal to or inside one already listed is skipped, and the root comes first.
            // For a root C:\Lib with C:\Lib\Downloads, only C:\Lib is kept, giving one recursive
            // watcher and no double scan.
            foreach (var folder in new[] { EDIDLibraryFolders.All, EDIDLibraryFolders.Downloads, EDIDLibraryFolders.LanterexFactoryDefault }.Select(GetLibraryPath))
            {
                if (!folders.Any(other => IsSamePath(other, folder) || IsInFolder(folder, other)))
                {
                    folders.Add(folder);
                }
            }

            return folders;
        }

        private void StartWatching(IEnumerable<string> folders)
        {
            foreach (var folder in folders)
            {
                try
                {
                    // Each folder is tried on its own, so one failure doesn't stop the others from
                    // being watched.
                    _watchers.Add(CreateWatcher(folder));
                }
                catch (Exception e)
                {
                    // The library is still read; only its later changes go unseen.
                    Console.WriteLine(@"EDIDLibraryService, StartWatching :" + e);
                }
            }
        }

        private FileSystemWatcher CreateWatcher(string folder)
        {
            // IncludeSubdirectories lets the root's watcher cover the nested folders.
            // DirectoryName in the filter brings in folder deletes and renames, which RemoveEDIDs
            // handles through IsInFolder.
            var watcher = new FileSystemWatcher(folder)
            {
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.Size
            };

            // These handlers run on thread-pool threads, which is why every list change below
            // takes _syncRoot.
            watcher.Created += (s, e) => AddOrUpdateEDID(e.FullPath);
            watcher.Changed += (s, e) => AddOrUpdateEDID(e.FullPath);
            watcher.Deleted += (s, e) => RemoveEDIDs(e.FullPath);
            // A rename is a removal at the old path followed by an add at the new one, so
            // listeners can see ChangedRemove and then ChangedAdd.
            watcher.Renamed += (s, e) =>
            {
                RemoveEDIDs(e.OldFullPath);
                AddOrUpdateEDID(e.FullPath);
            };
            watcher.EnableRaisingEvents = true;

            return watcher;
        }

        /// <summary>
        /// Reads an EDID file that was created or changed in a library folder (a file being written
        /// is read again a few times) and adds it to the library, or replaces the EDID read before.
        /// </summary>
        private void AddOrUpdateEDID(string filePath)
        {
            // Folder paths and other extensions stop here, so folder events only take effect
            // through RemoveEDIDs.
            if (!IsEDIDFile(filePath))
            {
                return;
            }

            IEDIDFileVM edid = new EmptyEDIDFileVM();
            // Up to five reads run 100 ms apart while the read gives an empty EDID and the file
            // still exists. A file whose writer finishes after 150 ms reads empty at 0 and 100 ms
            // and reads fully at 200 ms; at most 400 ms is spent sleeping.
            for (int attempt = 0; attempt < 5 && edid is EmptyEDIDFileVM && File.Exists(filePath); attempt++)
            {
                if (attempt > 0)
                {
                    Thread.Sleep(100);
                }

                edid = EDIDVMFactory.CreateEDIDVM(filePath);
            }

            // A file that never reads as an EDID leaves any entry already held for its path as it
            // was.
            if (edid is EmptyEDIDFileVM)
            {
                return;
            }

            IEDIDFileVM replaced;
            lock (_syncRoot)
            {
                replaced = _libraryEDIDs.FirstOrDefault(libraryEDID => IsSamePath(libraryEDID.FilePath, filePath));
                // Changed often fires more than once for one write; an equal EDID at the same path
                // raises no event.
                if (replaced != null && replaced.Equals(edid))
                {
                    return;
                }

                // With no earlier entry, Remove(null) finds nothing and changes nothing.
                _libraryEDIDs.Remove(replaced);
                _libraryEDIDs.Add(edid);
            }

            // Events are raised after the lock is released, so handlers run without holding
            // _syncRoot; a replacement is reported as a remove and then an add.
            if (replaced != null)
            {
                RaiseLibraryActivity(EDIDLibraryActivityEventArgs.Status.ChangedRemove, replaced);
            }

            RaiseLibraryActivity(EDIDLibraryActivityEventArgs.Status.ChangedAdd, edid);
        }

        /// <summary>
        /// Removes the EDID of a deleted file, or the EDIDs of a deleted folder, from the library.
        /// </summary>
        private void RemoveEDIDs(string path)
        {
            List<IEDIDFileVM> removed;
            lock (_syncRoot)
            {
                // Matching the path itself covers a deleted file, and IsInFolder covers everything
                // beneath a deleted folder. For example, deleting C:\Lib\Old drops
                // C:\Lib\Old\Sub\b.bin but keeps C:\Lib\OldX\c.bin.
                removed = _libraryEDIDs.Where(edid => IsSamePath(edid.FilePath, path) || IsInFolder(edid.FilePath, path)).ToList();
                _libraryEDIDs.RemoveAll(removed.Contains);
            }

            foreach (var edid in removed)
            {
                RaiseLibraryActivity(EDIDLibraryActivityEventArgs.Status.ChangedRemove, edid);
            }
        }

        private void RaiseLibraryActivity(EDIDLibraryActivityEventArgs.Status state, IEDIDFileVM edid)
        {
            try
            {
                // Each EDID gets its own ChangeType.Single event. A handler's exception is logged
                // and swallowed, so it reaches neither the watcher thread nor the caller.
                OnLibraryActivity?.Invoke(this, new EDIDLibraryActivityEventArgs(null, state, EDIDLibraryActivityEventArgs.ChangeType.Single, new List<IEDIDFileVM> { edid }));
            }
            catch (Exception e)
            {
                Console.WriteLine(@"EDIDLibraryService, OnLibraryActivity :" + e);
            }
        }

        private static bool IsEDIDFile(string filePath)
        {
            // Case is ignored, so upper-case and lower-case forms of the extension both count.
            return string.Equals(Path.GetExtension(filePath), EdidManagerGlobal.Constants.EdidFileExtension, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsSamePath(string path, string otherPath)
        {
            // Both sides go through GetFullPath, lose a trailing separator and are compared
            // ignoring case, so C:\Lib\ and c:\lib are the same; a null or empty side is never the
            // same.
            return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(otherPath) &&
                   string.Equals(Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(otherPath).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsInFolder(string path, string folder)
        {
            // The separator appended to the folder keeps C:\Lib\OldX from counting as inside
            // C:\Lib\Old, and a path is never inside itself.
            return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(folder) &&
                   Path.GetFullPath(path).StartsWith(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Favorites
        public Task<IEnumerable<IEDIDFileVM>> GetFavoriteEDIDsAsync()
        {
            return Task.Run(() => GetFavoriteEDIDs());
        }

        public IEnumerable<IEDIDFileVM> GetFavoriteEDIDs()
        {
            lock (_syncRoot)
            {
                return _favoriteEDIDs.ToList();
            }
        }

        /// <summary>
        /// Keeps the favourites and writes them to the favourites file; the invoker is the sender of the activity event.
        /// </summary>
        public void SerializeFavoriteEDIDsAsync(object invoker, IEnumerable<IEDIDFileVM> favorites)
        {
            // Null entries are dropped here; empty EDIDs stay in memory, but the serializer leaves
            // them out of the file.
            var favoriteEDIDs = (favorites ?? Enumerable.Empty<IEDIDFileVM>()).Where(edid => edid != null).ToList();

            lock (_syncRoot)
            {
                // The new list is visible to GetFavoriteEDIDs at once, before the file is written,
                // and the method returns without waiting for the save.
                _favoriteEDIDs = favoriteEDIDs;
            }

            Task.Run(() => SaveFavorites(invoker, favoriteEDIDs, EDIDLibraryActivityEventArgs.Status.Stable));
        }

        /// <summary>
        /// Makes the EDIDs of the factory default folder the favourites again.
        /// </summary>
        public void ResetFavoritesToDefaultAsync()
        {
            // The whole reset runs on a worker task. A missing factory default folder makes the
            // favourites empty, and files that don't read as an EDID are skipped.
            Task.Run(() =>
            {
                string folder = GetLibraryPath(EDIDLibraryFolders.LanterexFactoryDefault);
                var defaultEDIDs = Directory.Exists(folder)
                    ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                        .Where(IsEDIDFile)
                        .Select(EDIDVMFactory.CreateEDIDVM)
                        .Where(edid => !(edid is EmptyEDIDFileVM))
                        .ToList()
                    : new List<IEDIDFileVM>();

                lock (_syncRoot)
                {
                    _favoriteEDIDs = defaultEDIDs;
                }

                // This is reported with InitCompleted and the service itself as sender, unlike the
                // Stable status that SerializeFavoriteEDIDsAsync passes.
                SaveFavorites(this, defaultEDIDs, EDIDLibraryActivityEventArgs.Status.InitCompleted);
            });
        }

        private void SaveFavorites(object invoker, List<IEDIDFileVM> favoriteEDIDs, EDIDLibraryActivityEventArgs.Status state)
        {
            // A failed write doesn't restore the earlier favourites in memory; the exception is
            // passed in the event instead, and it is null on success.
            Exception error = null;
            try
            {
                lock (_favoritesSerializer)
                {
                    _favoritesSerializer.Serialize(favoriteEDIDs);
                }
            }
            catch (Exception e)
            {
                error = e;
            }

            // CurrentFavoriteStatus ends as Stable whatever state the event reports.
            CurrentFavoriteStatus = EDIDLibraryActivityEventArgs.Status.Stable;
            OnFavoritesActivity?.Invoke(invoker, new EDIDLibraryActivityEventArgs(error, state, EDIDLibraryActivityEventArgs.ChangeType.Multiple, favoriteEDIDs));
        }
        #endregion

        public void Dispose()
        {
            // Each watcher is stopped before it is disposed, which ends new events; the in-memory
            // lists stay as they are.
            foreach (var watcher in _watchers)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
            }

            _watchers.Clear();
            _favoritesSerializer?.Dispose();
        }
    }
}
