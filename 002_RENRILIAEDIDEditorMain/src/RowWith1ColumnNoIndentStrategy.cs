/*
 * Writes one single-column report row at the shallowest indent, as its own table appended to the
 * last section of the MigraDoc document. The strategy holds the document, the row view model and a
 * row count. WriteToPDF formats a fresh table, passes the row text and count to the shared helper,
 * then appends the result.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Provides the algorithm to insert a row with one column to the PDF document.
    /// </summary>
    internal class RowWith1ColumnNoIndentStrategy : IPDFSavingStrategy
    {
        #region Local Variables

        private readonly IRowWith1ColumnNoIndentVM _rowWith1Column;
        private readonly Document _pdfDocument;
        private readonly int _rowCount;

        #endregion

        public RowWith1ColumnNoIndentStrategy(Document pdfDocument, IRowWith1ColumnNoIndentVM rowWith1Column, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith1Column = rowWith1Column;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            Table contentTable = new Table();
            SetTableFormatting(contentTable);

            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, _rowWith1Column.Column1Data, _rowCount);

            _pdfDocument.LastSection.Add(contentTable);
        }


        #region Private Methods

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            var firstColumn = contentTable.AddColumn(Unit.FromPoint(540));
            // 32 points is the same padding the main header uses, so these rows start flush with
            // the header text, while the indented strategies use 48 and 64.
            firstColumn.LeftPadding = Unit.FromPoint(32);
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
        }

        #endregion
    }
}
