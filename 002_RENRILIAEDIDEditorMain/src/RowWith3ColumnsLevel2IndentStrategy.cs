/*
 * Draws a three-column row, indented one step deeper, as a separate borderless MigraDoc table. The
 * stored document, view model and row count are used by WriteToPDF. It sets the column layout,
 * packs the three column texts in order into a tuple for PopulatePDFTable, then adds the table to
 * the document's last section.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Defines how to save a custom VM in a PDF.
    /// </summary>
    internal class RowWith3ColumnsLevel2IndentStrategy : IPDFSavingStrategy
    {
        private readonly IRowWith3ColumnsLevel2IndentVM _rowWith3Columns;
        private readonly int _rowCount;
        private readonly Document _pdfDocument;

        public RowWith3ColumnsLevel2IndentStrategy(Document pdfDocument, IRowWith3ColumnsLevel2IndentVM rowWith3Columns, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith3Columns = rowWith3Columns;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            var contentTable = new Table();
            SetTableFormatting(contentTable);

            // Tuple order is the column order: Column1Data goes to the 96-point column and
            // Column3Data to the 332-point one.
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string, string>(_rowWith3Columns.Column1Data, _rowWith3Columns.Column2Data, _rowWith3Columns.Column3Data), this._rowCount);
            _pdfDocument.LastSection.Add(contentTable);
        }

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            // The widths are 96 + 112 + 332 = 540 points. A padding of 64 gives the deeper indent,
            // against 48 in RowWith3ColumnsStrategy.
            contentTable.AddColumn(Unit.FromPoint(96)).LeftPadding = Unit.FromPoint(64);
            contentTable.AddColumn(Unit.FromPoint(112));
            contentTable.AddColumn(Unit.FromPoint(332));
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
        }
    }
}
