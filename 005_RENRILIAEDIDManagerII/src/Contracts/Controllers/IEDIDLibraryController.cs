using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Services;

namespace RENRILIA.EDIDManager.II.Contracts.Controllers
{
    public interface IEDIDLibraryController
    {
        /// <summary>
        /// Override this in child classes to return more 
        /// or less available data repositories.
        /// </summary>
        /// <returns></returns>
        EDIDLibraryFolders GetSupportedEDIDLibraryFolders();

        /// <summary>
        /// Override this in child classes to toggle off
        /// internal factory default EDIDs.
        /// </summary>
        /// <returns></returns>
        bool AllowInternalFactoryDefaultEDIDs();
        IEDIDScreener GetEDIDScreener();
    }
}
