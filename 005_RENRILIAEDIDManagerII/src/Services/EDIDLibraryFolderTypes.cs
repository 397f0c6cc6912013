/*
 * Obsolete with error set to true, so any use fails compilation; the attribute message points to
 * EDIDLibraryFolders.
 */
using System;

namespace RENRILIA.EDIDManager.II.Services
{
    [Obsolete("EDIDLibraryFolderTypes is now renamed to EDIDLibraryFolders", true)]
    public enum EDIDLibraryFolderTypes
    {
        None = 0,
        All,
        Downloads,
        LanterexFactoryDefault
    }
}
