/*
 * Draws a two-column label/value row as its own borderless MigraDoc table in the document's last
 * section. The constructor keeps the document, the row view model and a row count. WriteToPDF
 * formats a fresh table, hands the two texts and the count to PopulatePDFTable, then appends the
 * result.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Defines how to save a custom VM in a PDF.
    /// </summary>
    internal class RowWith2ColumnsStrategy : IPDFSavingStrategy
    {
        private readonly IRowWith2ColumnsVM _rowWith2Columns;
        private readonly int _rowCount;
        private readonly Document _pdfDocument;

        public RowWith2ColumnsStrategy(Document pdfDocument, IRowWith2ColumnsVM rowWith2Columns, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith2Columns = rowWith2Columns;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            // A new table is created on every call, so calling WriteToPDF twice appends two
            // separate tables.
            var contentTable = new Table();
            SetTableFormatting(contentTable);

            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string>(_rowWith2Columns.Column1Data, _rowWith2Columns.Column2Data), this._rowCount);
            // MigraDoc's LastSection is null when the document has no sections, so a section must
            // be added before this runs.
            _pdfDocument.LastSection.Add(contentTable);
        }

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            // The widths add up to 160 + 380 = 540 points. A first-column padding of 32 is the
            // shallow indent; the Level2 variant uses 64 with the same widths.
            contentTable.AddColumn(Unit.FromPoint(160)).LeftPadding = Unit.FromPoint(32);
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
            contentTable.AddColumn(Unit.FromPoint(380));
        }
    }
}
