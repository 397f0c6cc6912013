/*
 * Adds no members to IRowWith4ColumnsVM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith4ColumnsLevel2IndentVM : IRowWith4ColumnsVM
    {
    }
}
