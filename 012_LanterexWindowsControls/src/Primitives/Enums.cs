/*
 * Settings shared by the spin boxes, gain sliders and meters: what happens to a value out of
 * range, which way a spinner may step, which labels a scale shows and where, and what a disabled
 * control shows in place of its value.
 */
namespace Lanterex.Windows.Controls.Primitives
{
    using System;

    public enum OutOfRangeBehavior
    {
        AcceptNewValue,
        DeclineNewValue,
        DeclineNewValueClearNullValue,
        Wrap
    }

    [Flags]
    public enum ValidSpinDirections
    {
        None = 0,
        Increase = 1,
        Decrease = 2
    }

    public enum LabelDisplayType
    {
        EndCapsAndKeyValueMarkers
    }

    public enum LablePlacement
    {
        Left,
        Right,
        Both
    }

    public enum DisabledDisplayValueType
    {
        NotApplicable
    }
}
