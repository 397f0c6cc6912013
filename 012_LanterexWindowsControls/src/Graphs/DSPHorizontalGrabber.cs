/*
 * Horizontal slider grabber that takes its look from the theme style keyed by its own type and
 * adds a ShouldGrow flag, false by default and bound two-way by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.Graphs
{
    [TemplatePart(Name = "Thumb", Type = typeof(DSPHorizontalGrabber))]
    internal class DSPHorizontalGrabber : DSPGrabberBase
    {
        #region Dependency Properties
        public static readonly DependencyProperty ShouldGrowProperty =
            DependencyProperty.Register("ShouldGrow", typeof(bool), typeof(DSPHorizontalGrabber),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion Dependency Properties

        #region Properties
        public bool ShouldGrow
        {
            get { return (bool)GetValue(ShouldGrowProperty); }
            set { SetValue(ShouldGrowProperty, value); }
        }
        #endregion Properties

        #region Constructor
        static DSPHorizontalGrabber()
        {
            // Without this override the control would keep the default Slider style instead of the
            // one keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPHorizontalGrabber),
                new FrameworkPropertyMetadata(typeof(DSPHorizontalGrabber)));
        }
        #endregion Constructor
    }
}
