/*
 * Three-column report row identical to RowWith3ColumnsVM, told apart only by implementing the
 * level-2 indent interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith3ColumnsLevel2IndentVM : RowWith3ColumnsVM, IRowWith3ColumnsLevel2IndentVM
    {
        public RowWith3ColumnsLevel2IndentVM(string column1Data, string column2Data, string column3Data) : base(column1Data, column2Data, column3Data)
        {
        }
    }
}
