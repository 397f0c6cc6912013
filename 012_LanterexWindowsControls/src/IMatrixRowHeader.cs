using System.Collections.Generic;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// A row of the TieMatrix: its header state and its cells, one per column.
    /// </summary>
    public interface IMatrixRowHeader
    {
        IList<ITieBox> Collection { get; }

        bool IsHighLighted { get; set; }
    }
}
