using System;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Sets marker positions on numeric control for setting values.
    /// </summary>
    [Obsolete("The IntegerGainLabel control has been deprecated as of v0.0.0.54. Please use the KeyValueMarker property.", true)]
    public class IntegerGainLabel : GainLabel<int>
    {
    }
}
