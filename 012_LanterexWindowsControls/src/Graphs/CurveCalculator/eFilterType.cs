/*
 * Lists twelve filter kinds; None comes first, so it is the value of any field of this type left
 * unset.
 */
namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public enum eFilterType
    {
        None,
        LowPass,
        HighPass,
        LowPassBessel,
        HighPassBessel,
        LowPass_LinkwitzRiley,
        HighPass_LinkwitzRiley,
        Bass,
        Treble,
        Parametric,
        Notch,
        Loudness
    }
}
