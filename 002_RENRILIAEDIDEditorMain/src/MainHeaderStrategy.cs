/*
 * Writes the report's main header as a one-cell table appended to the last section of a MigraDoc
 * document. WriteToPDF creates and formats the table, fills it with the header text through the
 * shared helper, then appends it to whichever section is last at call time.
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
    /// Provides the algorithm to insert the main header content to the PDF document.
    /// </summary>
    internal class MainHeaderStrategy : IPDFSavingStrategy
    {
        #region Local Variables
        
        private readonly IMainHeaderRowVM _mainHeaderRow;
        private readonly Document _pdfDocument;

        #endregion

        public MainHeaderStrategy(Document pdfDocument, IMainHeaderRowVM mainHeaderRow)
        {
            _pdfDocument = pdfDocument;
            _mainHeaderRow = mainHeaderRow;
        }

        public void WriteToPDF()
        {
            Table contentTable = new Table();
            SetTableFormatting(contentTable);

            // White and blue are passed as the two colors. Which one becomes text and which
            // becomes background is decided by the helper.
            PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, _mainHeaderRow.HeaderText, 
                ContentFormattingConstants.Colors.WhiteColor, ContentFormattingConstants.Colors.BlueColor);

            _pdfDocument.LastSection.Add(contentTable);
        }


        #region Private Methods

        /// <summary>
        /// The 32-point padding matches RowWith1ColumnNoIndentStrategy, so header text lines up
        /// with unindented rows. The bold font sets the header apart from the ordinary rows.
        /// </summary>
        private static void SetTableFormatting(Table contentTable)
        {
            contentTable.Format.Font.Size = Unit.FromPoint(10);
            contentTable.Format.Font.Bold = true;
            contentTable.Borders.Visible = false;
            contentTable.Rows.LeftIndent = Unit.FromPoint(0);
            var firstIndentColumn = contentTable.AddColumn(Unit.FromPoint(540));
            firstIndentColumn.LeftPadding = Unit.FromPoint(32);
        }

        #endregion
    }
}
