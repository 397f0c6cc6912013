/*
 * A report row with a single unindented text column.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith1ColumnNoIndentVM : IReportRowVM
    {
        string Column1Data { get; }
    }
}
