/*
 * Draws a four-column row, indented one step deeper, as a separate borderless MigraDoc table. The
 * constructor keeps the document, the view model and a row count. WriteToPDF builds the column
 * layout, sends the four column texts in order with the count to PopulatePDFTable, and appends the
 * table to the document's last section.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
	/// <summary>
	/// Defines how to save a custom VM in a PDF.
	/// </summary>
	internal class RowWith4ColumnsLevel2IndentStrategy : IPDFSavingStrategy
	{
		private readonly IRowWith4ColumnsLevel2IndentVM _rowWith4ColumnsLevel2Indent;
		private readonly int _rowCount;
		private readonly Document _pdfDocument;

		public RowWith4ColumnsLevel2IndentStrategy(Document pdfDocument, IRowWith4ColumnsLevel2IndentVM rowWith4ColumnsLevel2Indent, int rowCount)
		{
			_pdfDocument = pdfDocument;
			_rowWith4ColumnsLevel2Indent = rowWith4ColumnsLevel2Indent;
			_rowCount = rowCount;
		}

		public void WriteToPDF()
		{
			var contentTable = new Table();
			SetTableFormatting(contentTable);

			PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string, string, string>(_rowWith4ColumnsLevel2Indent.Column1Data, _rowWith4ColumnsLevel2Indent.Column2Data, _rowWith4ColumnsLevel2Indent.Column3Data, _rowWith4ColumnsLevel2Indent.Column4Data), this._rowCount);

			_pdfDocument.LastSection.Add(contentTable);
		}

		private static void SetTableFormatting(Table contentTable)
		{
			contentTable.Format.Font.Size = Unit.FromPoint(10);
			contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
			contentTable.Borders.Visible = false;
			contentTable.Rows.LeftIndent = Unit.FromPoint(0);
			// The widths are 150 + 50 + 120 + 220 = 540 points, and the 64-point padding is the
			// deeper indent. SpaceAfter is a table-wide format, so setting it between the
			// AddColumn calls doesn't change the result.
			contentTable.AddColumn(Unit.FromPoint(150)).LeftPadding = Unit.FromPoint(64);
			contentTable.Format.SpaceAfter = Unit.FromPoint(1);
			contentTable.AddColumn(Unit.FromPoint(50));
			contentTable.AddColumn(Unit.FromPoint(120));
			contentTable.AddColumn(Unit.FromPoint(220));
		}
	}
}
