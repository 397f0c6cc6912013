using System;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Deprecated numeric gain control for double values.
    /// </summary>
    [Obsolete("The DoubleGain control has been deprecated as of v0.0.0.54. Please use the new DoubleGainSlider control. It bears the same interface signature, so there's no worries about breaking changes.", true)]
    public class DoubleGain : DoubleUpDown
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DoubleGain()
        {
        }
    }

}
