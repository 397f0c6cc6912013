/*
 * A report row with three text columns.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith3ColumnsVM : IReportRowVM
    {
        string Column1Data { get; }
        string Column2Data { get; }
        string Column3Data { get; }
    }
}
