/*
 * Writes one four-column row as its own table appended to the last section of the MigraDoc
 * document. The four column strings from the row view model are packed into a four-item Tuple,
 * which selects the matching PopulatePDFTable overload, and the row count is passed along with
 * them.
 */
using System;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

namespace RENRILIA.EDIDEditor.Main
{
    /// <summary>
    /// Provides the algorithm to insert a row with four columns to the PDF document.
    /// </summary>
    internal class RowWith4ColumnsLevel1IndentStrategy : IPDFSavingStrategy
    {
        #region Local Variables
        
        private readonly IRowWith4ColumnsLevel1IndentVM _rowWith4ColumnsLevel1Indent;
        private readonly Document _pdfDocument;
        private readonly int _rowCount;

        #endregion

        public RowWith4ColumnsLevel1IndentStrategy(Document pdfDocument, IRowWith4ColumnsLevel1IndentVM rowWith4ColumnsLevel1Indent, int rowCount)
        {
            _pdfDocument = pdfDocument;
            _rowWith4ColumnsLevel1Indent = rowWith4ColumnsLevel1Indent;
            _rowCount = rowCount;
        }

        public void WriteToPDF()
        {
            Table contentTable = new Table();
            SetTableFormatting(contentTable);
            
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new Tuple<string, string, string, string>(_rowWith4ColumnsLevel1Indent.Column1Data, _rowWith4ColumnsLevel1Indent.Column2Data, 
                _rowWith4ColumnsLevel1Indent.Column3Data, _rowWith4ColumnsLevel1Indent.Column4Data), _rowCount);

            _pdfDocument.LastSection.Add(contentTable);
        }


        #region Private Methods

        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);

            // Column widths are 160 + 80 + 96 + 204 = 540 points, the same total as the other
            // strategies. The first column has the same 160 points as the two-column row, so the
            // two line up.
            var firstColumn = contentTable.AddColumn(Unit.FromPoint(160));
            // The 48-point padding puts the first column at the first indent level, like
            // RowWith1ColumnStrategy.
            firstColumn.LeftPadding = Unit.FromPoint(48);

            contentTable.AddColumn(Unit.FromPoint(80));
            contentTable.AddColumn(Unit.FromPoint(96));
            contentTable.AddColumn(Unit.FromPoint(204));
            contentTable.Format.SpaceAfter = Unit.FromPoint(1);
        }

        #endregion
    }
}
