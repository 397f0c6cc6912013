using System;
using Lanterex.Windows.Controls.Graphs.CurveCalculator;

namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// A filter shown by DSPFilterGraph (an item of its Filters collection or its SelectedFilter).
    /// FilterValueChanged is raised when one of the filter's values changes.
    /// </summary>
    public interface IFilterGraph
    {
        eFilterType FilterType { get; }

        double FrequencyValue { get; }

        double LevelValue { get; }

        double QValue { get; }

        eSlope SlopeValue { get; }

        bool IsBypassed { get; }

        bool IsSelected { get; }

        event EventHandler FilterValueChanged;
    }
}
