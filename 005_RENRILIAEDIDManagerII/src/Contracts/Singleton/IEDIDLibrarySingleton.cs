/*
 * Shared access to the available EDIDs for a library scope and to the favorites; UpdateFavorites
 * applies one change of the given ChangeType to one EDID.
 */
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts.Singleton
{
    public interface IEDIDLibrarySingleton
    {
        IEnumerable<IEDIDVM> GetAvailableEDIDCollection(EDIDLibraryFolders libraryScope);

        IEnumerable<IEDIDVM> GetFavoriteEDIDCollection();

        void UpdateFavorites(ChangeType changeType, IEDIDFileVM edid);
    }
}
