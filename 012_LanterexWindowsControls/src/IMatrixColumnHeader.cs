/*
 * A column of a TieMatrix: its 1-based index, whether it is preselected for a preset, and whether it is highlighted.
 */
namespace Lanterex.Windows.Controls
{
    public interface IMatrixColumnHeader
    {
        int Index { get; }

        bool Preselected { get; set; }

        bool IsHighLighted { get; set; }
    }
}
