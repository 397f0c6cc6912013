/*
 * Draws a two-column row as its own borderless MigraDoc table, indented one step deeper than the
 * plain two-column row. The constructor stores the target document, the row's view model and a row
 * count. WriteToPDF lays out the columns, passes the two cell texts and the count to the shared
 * helper, then appends the table to the document's last section.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
	/// <summary>
	/// Defines how to save a custom VM in a PDF.
	/// </summary>
	internal class RowWith2ColumnsLevel2IndentStrategy : IPDFSavingStrategy
	{
		private readonly IRowWith2ColumnsLevel2IndentVM _rowwith2ColumnsLevel2Indent;
		private readonly int _rowCount;
		private readonly Document _pdfDocument;

		public RowWith2ColumnsLevel2IndentStrategy(Document pdfDocument, IRowWith2ColumnsLevel2IndentVM rowwith2ColumnsLevel2Indent, int rowCount)
		{
			_pdfDocument = pdfDocument;
			_rowwith2ColumnsLevel2Indent = rowwith2ColumnsLevel2Indent;
			_rowCount = rowCount;
		}

		public void WriteToPDF()
		{
			var contentTable = new Table();
			SetTableFormatting(contentTable);

			PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, new System.Tuple<string, string>(_rowwith2ColumnsLevel2Indent.Column1Data, _rowwith2ColumnsLevel2Indent.Column2Data), this._rowCount);
			_pdfDocument.LastSection.Add(contentTable);
		}

		private static void SetTableFormatting(Table contentTable)
		{
			contentTable.Format.Font.Size = Unit.FromPoint(10);
			contentTable.Format.Font.Color = ContentFormattingConstants.Colors.DefaultTextColor;
			contentTable.Borders.Visible = false;
			contentTable.Rows.LeftIndent = Unit.FromPoint(0);
			// The 64-point left padding on the first column creates the deeper indent. The widths
			// are 160 + 380 = 540 points, the same as RowWith2ColumnsStrategy, which pads by 32.
			contentTable.AddColumn(Unit.FromPoint(160)).LeftPadding = Unit.FromPoint(64);
			contentTable.Format.SpaceAfter = Unit.FromPoint(1);
			contentTable.AddColumn(Unit.FromPoint(380));
		}
	}
}
