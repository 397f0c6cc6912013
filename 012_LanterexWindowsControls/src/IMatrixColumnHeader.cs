namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// A column header of the TieMatrix; Index counts from 1.
    /// </summary>
    public interface IMatrixColumnHeader
    {
        int Index { get; }

        bool Preselected { get; set; }

        bool IsHighLighted { get; set; }
    }
}
