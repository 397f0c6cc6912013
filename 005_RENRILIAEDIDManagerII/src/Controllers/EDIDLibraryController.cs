using RENRILIA.EDIDManager.II.Contracts.Controllers;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Services;

namespace RENRILIA.EDIDManager.II.Controllers
{
    /// <summary>
    /// The default EDID library controller: the library folders given at construction,
    /// the device's internal factory default EDIDs and no EDID screener.
    /// </summary>
    public class EDIDLibraryController : IEDIDLibraryController
    {
        private readonly EDIDLibraryFolders _libraryFolders;

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDLibraryController"/> class.
        /// </summary>
        /// <param name="libraryFolders">The library folders the EDID Manager shows.</param>
        public EDIDLibraryController(EDIDLibraryFolders libraryFolders)
        {
            _libraryFolders = libraryFolders;
        }

        /// <summary>
        /// Override this in child classes to return more
        /// or less available data repositories.
        /// </summary>
        public virtual EDIDLibraryFolders GetSupportedEDIDLibraryFolders()
        {
            return _libraryFolders;
        }

        /// <summary>
        /// Override this in child classes to toggle off
        /// internal factory default EDIDs.
        /// </summary>
        public virtual bool AllowInternalFactoryDefaultEDIDs()
        {
            return true;
        }

        /// <summary>
        /// Override this in child classes to screen the EDIDs the product supports.
        /// </summary>
        public virtual IEDIDScreener GetEDIDScreener()
        {
            return null;
        }
    }
}
