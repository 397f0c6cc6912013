/*
 * A Slider that looks up its own default style by type and starts out vertical, adding only a
 * Style-valued ThumbStyle property for its template.
 */
namespace Lanterex.Windows.Controls.Graphs
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Vertical gain slider of the filter graph (bass, treble and loudness gain).
    /// </summary>
    internal class DSPFilterVerticalSlider : Slider
    {
        /// <summary>
        /// Defaults to null and binds two-way by default, so a binding on ThumbStyle also receives
        /// a value set on the control.
        /// </summary>
        public static readonly DependencyProperty ThumbStyleProperty =
            DependencyProperty.Register("ThumbStyle", typeof(Style), typeof(DSPFilterVerticalSlider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static DSPFilterVerticalSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterVerticalSlider), new FrameworkPropertyMetadata(typeof(DSPFilterVerticalSlider)));
            // This changes only this type's default orientation, so an Orientation set explicitly
            // still wins.
            OrientationProperty.OverrideMetadata(typeof(DSPFilterVerticalSlider), new FrameworkPropertyMetadata(Orientation.Vertical));
        }

        public Style ThumbStyle
        {
            get { return (Style)GetValue(ThumbStyleProperty); }
            set { SetValue(ThumbStyleProperty, value); }
        }
    }
}
