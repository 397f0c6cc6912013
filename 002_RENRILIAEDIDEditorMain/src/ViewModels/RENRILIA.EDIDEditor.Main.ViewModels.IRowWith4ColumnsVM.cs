/*
 * A report row with four text columns, each read-only.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith4ColumnsVM : IReportRowVM
    {
        string Column1Data { get; }
        string Column2Data { get; }
        string Column3Data { get; }
        string Column4Data { get; }
    }
}
