/*
 * Report row contract that exposes two read-only text values, Column1Data and Column2Data.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith2ColumnsIndentedVM : IReportRowVM
    {
        string Column1Data { get; }
        string Column2Data { get; }
    }
}
