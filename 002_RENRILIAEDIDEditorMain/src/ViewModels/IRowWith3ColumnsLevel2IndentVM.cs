/*
 * Adds no members to IRowWith3ColumnsVM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IRowWith3ColumnsLevel2IndentVM : IRowWith3ColumnsVM
    {
    }
}
