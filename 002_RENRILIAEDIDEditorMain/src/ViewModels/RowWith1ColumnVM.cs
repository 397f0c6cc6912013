/*
 * One-column report row that forwards its text to RowWith1ColumnNoIndentVM and adds the
 * IRowWith1ColumnVM interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith1ColumnVM : RowWith1ColumnNoIndentVM, IRowWith1ColumnVM
    {
        public RowWith1ColumnVM(string column1Data) : base(column1Data)
        {
        }
    }
}
