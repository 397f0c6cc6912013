/*
 * A row of a TieMatrix: its cells, and whether the row is highlighted.
 */
namespace Lanterex.Windows.Controls
{
    using System.Collections.Generic;

    public interface IMatrixRowHeader
    {
        IList<ITieBox> Collection { get; }

        bool IsHighLighted { get; set; }
    }
}
