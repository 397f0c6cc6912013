/*
 * Writes an EDID report to a PDF file with MigraDoc. SaveAsPDF first adds a Letter-sized section
 * and sets the Normal style, then adds a bold header paragraph to that section. Next it writes
 * each report row in order through a saving strategy chosen by the row's interface. Finally it
 * hands the document to the save helper. Every row strategy receives the same document, and most
 * also receive the row's position.
 */
using RENRILIA.Infrastructure.Resources;

using MigraDoc.DocumentObjectModel;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class EDIDReportSaverVM : RENRILIA.Infrastructure.ViewModels.ViewModel, IEDIDReportSaverVM
    {
        public EDIDReportSaverVM() : base(ResourceLocatorDefault.Instance) { }

        /// <summary>
        /// Saves the EDID report to the file system in PDF format.
        /// </summary>
        /// <param name="edidReportVM">View model that contains the EDID report rows.</param>
        /// <param name="pdfDocument">The EDID report as a PDF document.</param>
        /// <param name="pathToFile">Destination path of the EDID report in file system.</param>
        public void SaveAsPDF(IEDIDReportVM edidReportVM,  Document pdfDocument, string pathToFile)
        {
            // A null report or document returns without writing or saving any file.
            if (edidReportVM == null || pdfDocument == null)
                return;

            // Must run before SetDocumentHeader, which adds its paragraph to LastSection and so
            // needs the section created here.
            SetDocumentDefaultSettings(pdfDocument);
            SetDocumentHeader(pdfDocument);

            int rowCount = 0;
            // rowCount is the zero-based position of the row in the report. It counts every row,
            // including rows that get no strategy.
            foreach (IReportRowVM reportRow in edidReportVM.ReportRows)
            {
                WriteReportRowToPDF(pdfDocument, reportRow, rowCount);

                ++rowCount;
            }

            // Save the document...
            PDFLibraryOperationsHelper.SavePDFFile(pdfDocument, pathToFile);
        }

        /// <summary>
        /// Set the default page, footer settings for the PDF document.
        /// </summary>
        /// <param name="pdfDocument">The PDF document to apply the settings.</param>
        private static void SetDocumentDefaultSettings(Document pdfDocument)
        {
            var section = pdfDocument.AddSection();
            // Only the top, left and right margins are set; the bottom margin keeps MigraDoc's
            // default.
            section.PageSetup.PageFormat = PageFormat.Letter;

            section.PageSetup.TopMargin = Unit.FromPoint(44);
            section.PageSetup.LeftMargin = Unit.FromPoint(36);
            section.PageSetup.RightMargin = Unit.FromPoint(36);

            // Changing the Normal style sets the font and dark grey colour for all text that does
            // not override them.
            var style = pdfDocument.Styles["Normal"];
            style.Font.Name = "Calibri";
            style.Font.Color = new Color(38, 38, 38);
        }

        /// <summary>
        /// Sets EDID Report Header text.
        /// </summary>
        /// <param name="pdfDocument">The document to set the text.</param>
        private void SetDocumentHeader(Document pdfDocument)
        {
            var paragraph = pdfDocument.LastSection.AddParagraph(this.ResourceLocator.GetResourceString("Fixed_EDIDReportHeader"));
            paragraph.Format.Font.Bold = true;
            paragraph.Format.Font.Size = Unit.FromPoint(12);
            // This indent is added to the section's 36-point left margin, so the header starts 68
            // points from the page edge.
            paragraph.Format.LeftIndent = Unit.FromPoint(32);
            paragraph.Format.SpaceAfter = Unit.FromPoint(8);
        }

        /// <summary>
        /// Applies the PDF saving strategy to save the given report row based on the type.
        /// </summary>
        /// <param name="pdfDocument">The document to apply the PDF saving strategy.</param>
        /// <param name="reportRow">The report row that needs to be saved into the PDF document.</param>
        /// <param name="rowCount">The line count.</param>
        private static void WriteReportRowToPDF(Document pdfDocument, IReportRowVM reportRow, int rowCount)
        {
            // Rows of an unrecognised type get no strategy and are silently left out of the PDF.
            IPDFSavingStrategy rowSavingOperation = GetPDFSavingStrategy(pdfDocument, reportRow, rowCount);
            if (rowSavingOperation != null)
            {
                rowSavingOperation.WriteToPDF();
            }
        }

        /// <summary>
        /// Gets the PDF saving strategy for the given PDF report row type.
        /// </summary>
        /// <param name="pdfDocument">The EDID report as a PDF document.</param>
        /// <param name="reportRow">Report row.</param>
        /// <param name="rowCount">Row count of report. Used to add line between sections.</param>
        /// <returns>Returns the strategy to save the given report row into a PDF document.</returns>
        private static IPDFSavingStrategy GetPDFSavingStrategy(Document pdfDocument, IReportRowVM reportRow, int rowCount)
        {
            // The tests run in order and the first match wins. A row implementing several of these
            // interfaces therefore gets the earliest strategy, and the level-2 and indented
            // variants are tested before the plain ones with the same column count. Only the main
            // header and title strategies ignore rowCount.
            if (reportRow is IMainHeaderRowVM)
                return new MainHeaderStrategy(pdfDocument, (IMainHeaderRowVM)reportRow);

            if (reportRow is ITitleRowVM)
                return new TitleRowStrategy(pdfDocument, (ITitleRowVM)reportRow);

            if (reportRow is ITitleIndentedVM)
                return new TitleIndentedStrategy(pdfDocument, (ITitleIndentedVM)reportRow, rowCount);

            if (reportRow is IRowWith1ColumnLevel2IndentVM)
                return new RowWith1ColumnLevel2IndentStrategy(pdfDocument, (IRowWith1ColumnLevel2IndentVM)reportRow, rowCount);

            if (reportRow is IRowWith1ColumnVM)
                return new RowWith1ColumnStrategy(pdfDocument, (IRowWith1ColumnVM)reportRow, rowCount);

            if (reportRow is IRowWith1ColumnNoIndentVM)
                return new RowWith1ColumnNoIndentStrategy(pdfDocument, (IRowWith1ColumnNoIndentVM)reportRow, rowCount);

            if (reportRow is IRowWith2ColumnsLevel2IndentVM)
                return new RowWith2ColumnsLevel2IndentStrategy(pdfDocument, (IRowWith2ColumnsLevel2IndentVM)reportRow, rowCount);

            if (reportRow is IRowWith2ColumnsIndentedVM)
                return new RowWith2ColumnsIndentedStrategy(pdfDocument, (IRowWith2ColumnsIndentedVM)reportRow, rowCount);

            if (reportRow is IRowWith2ColumnsVM)
                return new RowWith2ColumnsStrategy(pdfDocument, (IRowWith2ColumnsVM)reportRow, rowCount);

            if (reportRow is IRowWith3ColumnsLevel2IndentVM)
                return new RowWith3ColumnsLevel2IndentStrategy(pdfDocument, (IRowWith3ColumnsLevel2IndentVM)reportRow, rowCount);

            if (reportRow is IRowWith3ColumnsVM)
                return new RowWith3ColumnsStrategy(pdfDocument, (IRowWith3ColumnsVM)reportRow, rowCount);

            if (reportRow is IRowWith4ColumnsLevel2IndentVM)
                return new RowWith4ColumnsLevel2IndentStrategy(pdfDocument, (IRowWith4ColumnsLevel2IndentVM)reportRow, rowCount);

            if (reportRow is IRowWith4ColumnsLevel1IndentVM)
                return new RowWith4ColumnsLevel1IndentStrategy(pdfDocument, (IRowWith4ColumnsLevel1IndentVM)reportRow, rowCount);

            if (reportRow is IRowWith4ColumnsVM && !(reportRow is IRowWith4ColumnsLevel1IndentVM))
                return new RowWith4ColumnsStrategy(pdfDocument, (IRowWith4ColumnsVM)reportRow, rowCount);

            return null;
        }
    }
}
