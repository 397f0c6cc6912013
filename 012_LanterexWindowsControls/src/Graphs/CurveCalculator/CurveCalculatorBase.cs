using System.Collections.Generic;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// A calculator behind a DSP graph: it gives the positions of the graph's grid lines in the
    /// graph's own units.
    /// </summary>
    public abstract class CurveCalculatorBase
    {
        public abstract List<double> GetVerticalGridXLocations();

        public abstract List<double> GetHorizontalGridYLocations();
    }
}
