/*
 * Adds no members to IRowWith2ColumnsIndentedVM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith2ColumnsLevel3IndentVM : IRowWith2ColumnsIndentedVM
    {
    }
}
