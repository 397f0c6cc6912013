/*
 * A report row that holds a single title string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ITitleRowVM : IReportRowVM
    {
        string Title { get; }
    }
}
