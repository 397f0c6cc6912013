using System;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Sets markers on the GainControl indicating ranges of settings.
    /// </summary>
    [Obsolete("The DoubleGainLabel control has been deprecated as of v0.0.0.54. Please use the KeyValueMarker property.", true)]
    public class DoubleGainLabel : GainLabel<double>
    {
    }
}
