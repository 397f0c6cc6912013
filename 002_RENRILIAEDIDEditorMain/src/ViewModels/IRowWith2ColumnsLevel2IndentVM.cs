/*
 * An indented two-column row with an optional suffix and superscript, where IsDataSuffixVisible
 * tells whether they show.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith2ColumnsLevel2IndentVM : IRowWith2ColumnsIndentedVM
    {
        bool IsDataSuffixVisible { get; }
        string Suffix { get; }
        string Superscript { get; }
    }
}
