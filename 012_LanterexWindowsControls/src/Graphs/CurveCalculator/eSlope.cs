namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// Filter slope in dB per octave; the value is the filter order (6 dB per octave each).
    /// </summary>
    public enum eSlope
    {
        _6 = 1,
        _12 = 2,
        _18 = 3,
        _24 = 4,
        _30 = 5,
        _36 = 6,
        _42 = 7,
        _48 = 8
    }
}
