/*
 * Declares an assembly-internal contract for an object that carries a settable file name.
 */
namespace RENRILIA.EDIDEditor.Main.Interfaces
{
    #region IEDIDFile
    interface IEDIDFile
    {
        string FileName { get; set; }
    }

    #endregion
}
