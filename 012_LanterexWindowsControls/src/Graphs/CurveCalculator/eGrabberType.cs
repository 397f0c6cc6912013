namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// The Q grabbers of a parametric filter: Left sits below the centre frequency, Right above it.
    /// </summary>
    public enum eGrabberType
    {
        Left,
        Right
    }
}
