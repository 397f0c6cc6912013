/*
 * Writes one two-column label/value row as its own table at the end of the MigraDoc document. The
 * two column strings are packed into a Tuple, which selects the two-column PopulatePDFTable
 * overload, and the row count is passed along with them.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Provides the algorithm to insert a row with two columns to the PDF document.
    /// Note: The first column data has one level 1 indent (small).
    /// </summary>
    internal class RowWith2ColumnsIndentedStrategy : IPDFSavingStrategy
    {
        #region Local Variables
        
        private readonly IRowWith2ColumnsIndentedVM _rowWith2ColumnsIndented;
        private readonly Document _pdfDocument;
        private readonly int _rowCount;

        #endregion

        public RowWith2ColumnsIndentedStrategy(Document pdfDocument, IRowWith2ColumnsIndentedVM rowWith2ColumnsIndented, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith2ColumnsIndented = rowWith2ColumnsIndented;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            Table contentTable = new Table();
            SetTableFormatting(contentTable);

            // The tuple type, not a separate method name, is what picks the two-column fill in the
            // helper.
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string>(_rowWith2ColumnsIndented.Column1Data,
                _rowWith2ColumnsIndented.Column2Data), _rowCount);

            _pdfDocument.LastSection.Add(contentTable);
        }


        #region Private Methods

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor; 
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            // The 160- and 380-point columns add up to 540, the same total width as the
            // single-column strategies.
            var firstColumn = contentTable.AddColumn(Unit.FromPoint(160));
            firstColumn.LeftPadding = Unit.FromPoint(0);
            // Here the 48-point offset is set as a paragraph indent on the column, with padding
            // zeroed. The other strategies set their offset through LeftPadding instead.
            firstColumn.Format.LeftIndent = Unit.FromPoint(48);
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
            // Added last, so it is the second column and takes the remaining 380 of the 540
            // points.
            contentTable.AddColumn(Unit.FromPoint(380));
        }

        #endregion
    }
}
