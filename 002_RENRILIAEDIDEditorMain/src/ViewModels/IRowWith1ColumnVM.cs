/*
 * Report row contract that exposes a single read-only text value, Column1Data.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith1ColumnVM : IReportRowVM
    {
        string Column1Data { get; }
    }
}
