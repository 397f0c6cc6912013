/*
 * Writes one single-column report row into a MigraDoc document at the deepest indent used by these
 * row strategies. Each WriteToPDF call creates a new table, formats it, fills it with the row text
 * and the row count through the shared helper, and appends it to the document's last section.
 */
#region using

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

#endregion

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Provides the algorithm to insert a row with one column to the PDF document.
    /// Note: The data of the first column is level 2 indented (big).
    /// </summary>
    internal class RowWith1ColumnLevel2IndentStrategy : IPDFSavingStrategy
    {
        #region Local Variables
        
        private readonly IRowWith1ColumnLevel2IndentVM _rowWith1ColumnLevel2Indent;
        private readonly Document _pdfDocument;
        /// <summary>
        /// Passed unchanged to PopulatePDFTable together with the row text.
        /// </summary>
        private readonly int _rowCount;

        #endregion

        public RowWith1ColumnLevel2IndentStrategy(Document pdfDocument, IRowWith1ColumnLevel2IndentVM rowWith1ColumnLevel2Indent, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith1ColumnLevel2Indent = rowWith1ColumnLevel2Indent;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            Table contentTable = new Table();
            SetTableFormatting(contentTable);

            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, _rowWith1ColumnLevel2Indent.Column1Data, _rowCount);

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
            // 64 points is the deepest indent of the strategies. Header and no-indent rows use 32
            // and level 1 rows use 48, so each level adds 16 points.
            firstColumn.LeftPadding = Unit.FromPoint(64);
            // Adds 1 point below the table's paragraphs, the same spacing the other row strategies
            // use.
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
        }

        #endregion
    }
}
