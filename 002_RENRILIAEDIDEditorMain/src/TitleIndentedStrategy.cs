/*
 * Draws an indented title as a one-column bold MigraDoc table. The stored document, title view
 * model and row count are used by WriteToPDF, which formats the table, passes the title and count
 * to PopulatePDFTable, and appends it to the document's last section.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace RENRILIA.EDIDEditor.Main
{
	/// <summary>
	/// Defines how to save a custom VM in a PDF.
	/// </summary>
	internal class TitleIndentedStrategy : IPDFSavingStrategy
	{
		private readonly ITitleIndentedVM _titleIndented;
		private readonly int _rowCount;
		private readonly Document _pdfDocument;

		public TitleIndentedStrategy(Document pdfDocument, ITitleIndentedVM titleIndented, int rowCount)
		{
			_pdfDocument = pdfDocument;
			_titleIndented = titleIndented;
			_rowCount = rowCount;
		}

		public void WriteToPDF()
		{
				var contentTable = new Table();
				SetTableFormatting(contentTable);

				PDFLibraryOperationsHelper.PopulatePDFTable(contentTable, this._titleIndented.Title, this._rowCount);
				_pdfDocument.LastSection.Add(contentTable);
		}

		private static void SetTableFormatting(Table contentTable)
		{
			contentTable.Format.Font.Size = Unit.FromPoint(10);
			// Unlike the row strategies, the title sets bold and no font color. It uses a single
			// full-width 540-point column padded by 32.
			contentTable.Format.Font.Bold = true;
			contentTable.Borders.Visible = false;
			contentTable.Rows.LeftIndent = Unit.FromPoint(0);

			contentTable.AddColumn(Unit.FromPoint(540)).LeftPadding = Unit.FromPoint(32);
		}
	}
}
