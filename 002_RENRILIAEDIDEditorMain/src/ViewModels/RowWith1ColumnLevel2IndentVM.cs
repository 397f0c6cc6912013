/*
 * One-column report row that only passes its text to RowWith1ColumnVM and adds the level-2 indent
 * interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith1ColumnLevel2IndentVM : RowWith1ColumnVM, IRowWith1ColumnLevel2IndentVM
    {
        public RowWith1ColumnLevel2IndentVM(string column1Data) : base(column1Data)
        {
        }
    }
}
