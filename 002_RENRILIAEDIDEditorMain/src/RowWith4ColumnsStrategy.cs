/*
 * Draws a four-column row as its own borderless MigraDoc table. The constructor stores the
 * document, the view model and a row count. WriteToPDF lays out four columns, passes the four
 * texts as an ordered tuple with the count to PopulatePDFTable, and appends the table to the
 * document's last section, so a section must exist beforehand.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Defines how to save a custom VM in a PDF.
    /// </summary>
    internal class RowWith4ColumnsStrategy : IPDFSavingStrategy
    {
        private readonly IRowWith4ColumnsVM _rowWith4Columns;
        private readonly int _rowCount;
        private readonly Document _pdfDocument;

        public RowWith4ColumnsStrategy(Document pdfDocument, IRowWith4ColumnsVM rowWith4Columns, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith4Columns = rowWith4Columns;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            var contentTable = new Table();
            SetTableFormatting(contentTable);

            // The row count is passed on unchanged; this class never reads or changes it.
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string, string, string>(_rowWith4Columns.Column1Data, _rowWith4Columns.Column2Data, _rowWith4Columns.Column3Data, _rowWith4Columns.Column4Data), this._rowCount);
            _pdfDocument.LastSection.Add(contentTable);
        }

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            // The widths are 128 + 112 + 96 + 204 = 540 points, the same total as every other row
            // strategy. The first column is padded by 48, the same as the plain three-column row.
            contentTable.AddColumn(Unit.FromPoint(128)).LeftPadding = Unit.FromPoint(48);
            contentTable.AddColumn(Unit.FromPoint(112));
            contentTable.AddColumn(Unit.FromPoint(96));
            contentTable.AddColumn(Unit.FromPoint(204));
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
        }
    }
}
