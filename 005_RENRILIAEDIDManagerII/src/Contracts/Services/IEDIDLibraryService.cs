/*
 * Library service contract. It checks whether a library contains an EDID and lists EDID files per
 * library folder, either directly or as tasks, and gives each folder's path. It also loads, saves
 * and resets favorites. Its events report library activity, favorites activity and requests to
 * bring an EDID into view.
 */
using RENRILIA.EDIDManager.II.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RENRILIA.EDIDManager.II.Contracts.Services
{
    public interface IEDIDLibraryService
    {
        event EventHandler<EDIDSearchUpdateEventArgs> OnSearchAndBringEDIDIntoView;

        /// <summary>
        /// The one-argument overload omits the search type; the other passes an explicit
        /// EDIDSearchUpdateEventArgs.SearchType.
        /// </summary>
        void TriggerOnSearchAndBringEDIDIntoViewEvent(IEDIDVM edid);

        void TriggerOnSearchAndBringEDIDIntoViewEvent(IEDIDVM edid, EDIDSearchUpdateEventArgs.SearchType type);

        event EventHandler<EDIDLibraryActivityEventArgs> OnLibraryActivity;
        event EventHandler<EDIDLibraryActivityEventArgs> OnFavoritesActivity;

        /// <summary>
        /// Current library and favorites status, readable without subscribing to the activity
        /// events.
        /// </summary>
        EDIDLibraryActivityEventArgs.Status CurrentLibraryStatus { get; }

        EDIDLibraryActivityEventArgs.Status CurrentFavoriteStatus { get; }

        Task<bool> LibraryContainsAsync(IEDIDFileVM EDID, EDIDLibraryFolders type);

        Task<IEnumerable<IEDIDFileVM>> GetLibraryEDIDsAsync(EDIDLibraryFolders type);
        IEnumerable<IEDIDFileVM> GetLibraryEDIDs(EDIDLibraryFolders type);

        string GetLibraryPath(EDIDLibraryFolders type);

        Task<IEnumerable<IEDIDFileVM>> GetFavoriteEDIDsAsync();

        IEnumerable<IEDIDFileVM> GetFavoriteEDIDs();

        /// <summary>
        /// Returns void, so there is no task to await; invoker is typed object.
        /// </summary>
        void SerializeFavoriteEDIDsAsync(Object invoker, IEnumerable<IEDIDFileVM> favorites);

        void ResetFavoritesToDefaultAsync();
    }
}
