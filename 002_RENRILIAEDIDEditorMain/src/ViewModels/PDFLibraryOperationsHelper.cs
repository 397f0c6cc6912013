/*
 * Helpers around MigraDoc and PDFsharp for building and saving report PDFs. The PopulatePDFTable
 * overloads each append one row to a table and fill its first one to four cells from a string or
 * tuple. Rows are shaded either alternately, from the caller's row counter, or with explicit
 * colours. SavePDFFile installs a fallback font resolver if none is set, renders the MigraDoc
 * document to PDF, saves it to the given path and opens it with the operating system.
 */
using System.Diagnostics;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.IO;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public static class PDFLibraryOperationsHelper
    {
        #region Private static memebers

        /// <summary>
        /// White and light grey stripe the table rows: an even row count picks the grey and an odd
        /// one the white, so rows counted 0, 1, 2 come out grey, white, grey.
        /// </summary>
        private static Color AlternateBackground1 = new Color(255, 255, 255);
        private static Color AlternateBackground2 = new Color(240, 240, 240);

        #endregion Private static memebers

        #region Public Static Methods

        /// <summary>
        /// A null table or null text adds no row. The table must already define at least one
        /// column, since cell 0 is filled.
        /// </summary>
        public static void PopulatePDFTable(Table table, string tableData, int rowCount)
        {
            if (table == null || tableData == null)
            {
                return;
            }
            Row row = table.AddRow();
            row.Shading.Color = rowCount % 2 == 0 ? AlternateBackground2 : AlternateBackground1;
            row.Cells[0].AddParagraph(tableData);
        }

        /// <summary>
        /// Sets the row's shading and font colour from the arguments instead of using the
        /// alternating stripes.
        /// </summary>
        public static void PopulatePDFTable(Table table, string tableData, Color fontColor, Color backgroundColor)
        {
            if (table == null || tableData == null)
            {
                return;
            }
            Row row = table.AddRow();
            if (fontColor.IsEmpty || backgroundColor.IsEmpty)
            {
                return;
            }
            row.Shading.Color = backgroundColor;
            row.Format.Font.Color = fontColor;
            row.Cells[0].AddParagraph(tableData);
        }

        /// <summary>
        /// The table needs at least two columns; Item1 and Item2 fill them from left to right.
        /// </summary>
        public static void PopulatePDFTable(Table table, System.Tuple<string, string> tableData, int rowCount)
        {
            if (table == null || tableData == null)
            {
                return;
            }
            Row row = table.AddRow();
            row.Shading.Color = rowCount % 2 == 0 ? AlternateBackground2 : AlternateBackground1;
            row.Cells[0].AddParagraph(tableData.Item1);
            row.Cells[1].AddParagraph(tableData.Item2);
        }

        /// <summary>
        /// The table needs at least three columns, filled from the tuple's items in order.
        /// </summary>
        public static void PopulatePDFTable(Table table, System.Tuple<string, string, string> tableData, int rowCount)
        {
            if (table == null || tableData == null)
            {
                return;
            }
            Row row = table.AddRow();
            row.Shading.Color = rowCount % 2 == 0 ? AlternateBackground2 : AlternateBackground1;
            row.Cells[0].AddParagraph(tableData.Item1);
            row.Cells[1].AddParagraph(tableData.Item2);
            row.Cells[2].AddParagraph(tableData.Item3);
        }

        /// <summary>
        /// The table needs at least four columns, filled from the tuple's items in order.
        /// </summary>
        public static void PopulatePDFTable(
            Table table, System.Tuple<string, string, string, string> tableData, int rowCount)
        {
            if (table == null || tableData == null)
            {
                return;
            }
            Row row = table.AddRow();
            row.Shading.Color = rowCount % 2 == 0 ? AlternateBackground2 : AlternateBackground1;
            row.Cells[0].AddParagraph(tableData.Item1);
            row.Cells[1].AddParagraph(tableData.Item2);
            row.Cells[2].AddParagraph(tableData.Item3);
            row.Cells[3].AddParagraph(tableData.Item4);
        }

        public static void SavePDFFile(Document pdfDocument, string pathToFile)
        {
            // Font setup runs only while no fallback resolver is set, so later calls reuse the
            // global settings from the first call.
            if (GlobalFontSettings.FallbackFontResolver == null)
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
                GlobalFontSettings.FallbackFontResolver = new PDFFontResolver();
            }
            DdlWriter.WriteToString(pdfDocument);
            // The true argument asks the renderer for Unicode text output.
            var renderer = new PdfDocumentRenderer(true) { Document = pdfDocument };
            renderer.RenderDocument();
            renderer.PdfDocument.Save(pathToFile);
            // UseShellExecute has the operating system open the saved PDF with whatever program is
            // associated with the file type.
            Process.Start(new ProcessStartInfo(pathToFile) { UseShellExecute = true });
        }

        #endregion Public Static Methods
    }
}
