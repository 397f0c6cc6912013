/*
 * Draws a section title as a bold, one-column MigraDoc table in the document's last section. It
 * takes no row count. WriteToPDF formats the table, passes the title with two explicit colors to
 * PopulatePDFTable, then appends the table.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Defines how to save a custom VM in a PDF.
    /// </summary>
    internal class TitleRowStrategy : IPDFSavingStrategy
    {
        private readonly ITitleRowVM _titleRow;
        private readonly Document _pdfDocument;

        public TitleRowStrategy(Document pdfDocument, ITitleRowVM titleRow)
        {
            _pdfDocument = pdfDocument;
            _titleRow = titleRow;
        }

        public void WriteToPDF()
        {
            var contentTable = new Table();
            SetTableFormatting(contentTable);

            // The white (255, 255, 255) and black (0, 0, 0) colors are passed in this order to a
            // helper overload that takes no row count; how they are applied is decided by that
            // helper.
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, this._titleRow.Title, new MigraDoc.DocumentObjectModel.Color(255, 255, 255), new MigraDoc.DocumentObjectModel.Color(0, 0, 0));
            _pdfDocument.LastSection.Add(contentTable);
        }

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Bold = true;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);

            contentTable.AddColumn(Unit.FromPoint(540)).LeftPadding = Unit.FromPoint(32);
        }
    }
}
