/*
 * Holds the path of an opened EDID file; the editor view model creates one for each file it loads
 * successfully.
 */
using RENRILIA.EDIDEditor.Main.Interfaces;
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class EDIDFile : IEDIDFile
    {
        #region Constructor

        public EDIDFile()
        {
        }

        #endregion Constructor

        #region Properties

        public string FileName { get; set; }
        #endregion Properties

    }
}
