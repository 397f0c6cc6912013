/*
 * Four-column report row that keeps all the behavior of RowWith4ColumnsVM and only adds the
 * level-1 indent interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith4ColumnsLevel1IndentVM : RowWith4ColumnsVM, IRowWith4ColumnsLevel1IndentVM
    {
        public RowWith4ColumnsLevel1IndentVM(string column1Data, string column2Data, string column3Data, string column4Data) : base(column1Data, column2Data, column3Data, column4Data)
        {
        }
    }
}
