/*
 * A report row that carries a single header string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IMainHeaderRowVM : IReportRowVM
    {
        string HeaderText { get; }
    }
}
