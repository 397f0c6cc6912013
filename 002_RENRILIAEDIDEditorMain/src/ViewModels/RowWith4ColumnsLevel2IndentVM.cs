/*
 * Four-column report row that keeps all the behavior of RowWith4ColumnsVM and only adds the
 * level-2 indent interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith4ColumnsLevel2IndentVM : RowWith4ColumnsVM, IRowWith4ColumnsLevel2IndentVM
    {
        public RowWith4ColumnsLevel2IndentVM(string column1Data, string column2Data, string column3Data, string column4Data) : base(column1Data, column2Data, column3Data, column4Data)
        {
        }
    }
}
