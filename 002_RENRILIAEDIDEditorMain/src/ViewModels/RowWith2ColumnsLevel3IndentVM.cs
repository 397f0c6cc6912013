using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Row With 2 data columns containing a Level-3 Indented Row.
    /// </summary>
    internal class RowWith2ColumnsLevel3IndentVM : RowWith2ColumnsIndentedVM, IRowWith2ColumnsLevel3IndentVM
    {
        public RowWith2ColumnsLevel3IndentVM( string column1Data, string column2Data )
            : base( column1Data, column2Data )
        {
        }
    }
}
