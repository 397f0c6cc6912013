namespace Lanterex.Windows.Controls.FlatUI.Graphs
{
    /// <summary>
    /// A filter that brings its own curve colours (brush strings such as "#FF346199").
    /// </summary>
    public interface IFilterColor
    {
        string CurveBackground { get; }

        string CurveBypassBackground { get; }
    }
}
