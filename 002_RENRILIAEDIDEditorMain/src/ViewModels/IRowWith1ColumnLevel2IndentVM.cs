/*
 * Adds no members to IRowWith1ColumnVM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith1ColumnLevel2IndentVM : IRowWith1ColumnVM
    {
    }
}
