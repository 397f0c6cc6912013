/*
 * The slider settings a gain slider passes through to its inner track slider.
 */
namespace Lanterex.Windows.Controls.Primitives
{
    using System.Windows.Controls.Primitives;

    public interface IGainSlider
    {
        AutoToolTipPlacement AutoToolTipPlacement { get; set; }

        int AutoToolTipPrecision { get; set; }

        bool IsDirectionReversed { get; set; }

        bool IsMoveToPointEnabled { get; set; }

        bool IsSnapToTickEnabled { get; set; }

        double TickFrequency { get; set; }

        TickPlacement TickPlacement { get; set; }
    }
}
