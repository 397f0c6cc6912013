/*
 * Writes a report to a PDF file; the caller supplies the report view model, a MigraDoc Document
 * and the target file path.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using MigraDoc.DocumentObjectModel;

    using RENRILIA.Infrastructure.Interfaces;

    public interface IEDIDReportSaverVM : IViewModel
    {
        #region Methods

        void SaveAsPDF(IEDIDReportVM edidReportVM, Document pdfDocument, string pathToFile);

        #endregion Methods
    }
}
