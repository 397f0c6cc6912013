/*
 * A report row that holds an indented title string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ITitleIndentedVM : IReportRowVM
    {
        string Title { get; }
    }
}
