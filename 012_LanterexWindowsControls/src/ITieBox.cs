/*
 * A cell of a TieMatrix: its 1-based row and column, and whether it can be tied.
 */
namespace Lanterex.Windows.Controls
{
    public interface ITieBox
    {
        int RowIndex { get; }

        int ColumnIndex { get; }

        bool IsEnabled { get; set; }
    }
}
