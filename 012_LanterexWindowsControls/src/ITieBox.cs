namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// A cell of the TieMatrix; RowIndex and ColumnIndex count from 1.
    /// </summary>
    public interface ITieBox
    {
        int RowIndex { get; }

        int ColumnIndex { get; }

        bool IsEnabled { get; set; }
    }
}
