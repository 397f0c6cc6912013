/*
 * Declares a single operation that opens an EDID file from its path.
 */
namespace RENRILIA.EDIDEditor.Main.Interfaces
{
    #region IOpenEDIDFileService
    public interface IOpenEDIDFileService
    {
        void OpenEDIDFile(string filePath);
    }

    #endregion
}
