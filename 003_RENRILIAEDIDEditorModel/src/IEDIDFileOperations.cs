/*
 * File-level EDID operations: open from a path or a byte buffer, save, convert to another video
 * format, apply edits, and recover from an exception by file name.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDFileOperations
    {
        IEDIDContentDTO OpenEDIDFile(string filePath);
        IEDIDContentDTO OpenEDIDBuffer(byte[] edidBuffer);
        /// <summary>
        /// Takes only a path and no DTO, so what it writes must come from state held by the
        /// implementation.
        /// </summary>
        void SaveChanges(string pathToFile);
        IEDIDContentDTO ConvertToDifferentVideoFormat(DetailedVideoFormat desiredVideoFormat, IEDIDContentDTO edidToBeConverted);
        IEDIDContentDTO ApplyChanges(IEDIDContentDTO editedEDIDContentDTO);
        IEDIDContentDTO RecoverFromException(string fileName);
    }
}
