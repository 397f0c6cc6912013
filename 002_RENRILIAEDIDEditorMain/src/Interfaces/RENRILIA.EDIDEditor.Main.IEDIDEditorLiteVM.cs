using RENRILIA.Infrastructure.Presenters;
namespace RENRILIA.EDIDEditor.Main.Interfaces
{
    /// <summary>
    /// Provides a template for the concrete implementation of the IEDIDEditorVM interface. 
    /// </summary>
    /// <remarks>
    /// In particular, this interface provides access to the concrete presenters that will be activated on pane navigation.
    /// </remarks>
    public interface IEDIDEditorLiteVM
    {
        IPresenter EDIDReportPresenter { get; }
        IPresenter EDIDEditorPresenter { get; }

        void LoadEDID(string fullFilePath);
        void LoadEDID(byte[] edidBuffer);

        void ToggleShowHexDataOnEDIDReport();

        void SaveEditedEDID(string pathToFile);
    }
}
