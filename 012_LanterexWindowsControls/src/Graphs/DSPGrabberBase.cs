/*
 * Slider base that lets a style for its thumb be set from outside the template. The thumb is
 * reached through the track part once the template is applied. The style is pushed to it both then
 * and whenever ThumbStyle changes, so the style and the template may arrive in either order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lanterex.Windows.Controls.Graphs
{
    internal abstract class DSPGrabberBase : System.Windows.Controls.Slider
    {
        #region Dependency Properties
        public static readonly DependencyProperty ThumbStyleProperty =
            DependencyProperty.Register("ThumbStyle", typeof(Style), typeof(DSPGrabberBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnThumbStyleValueChanged));
        #endregion Dependency Properties

        #region Properties
        protected Track SliderTrack { get; set; }

        public Style ThumbStyle
        {
            get { return (Style)GetValue(ThumbStyleProperty); }
            set { SetValue(ThumbStyleProperty, value); }
        }
        #endregion Properties

        #region Dependency Properties Changed Functions
        static void OnThumbStyleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = d as DSPGrabberBase;
            if (canvas != null)
            {
                canvas.UpdateStyle();
            }
        }
        #endregion Dependency Properties Changed Functions

        #region UIElement Override Functions
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A template without a Track named PART_Track leaves this null, and UpdateStyle then
            // does nothing until another template is applied.
            SliderTrack = GetTemplateChild("PART_Track") as Track;
            UpdateStyle();
        }
        #endregion UIElement Override Functions

        #region Update Functions
        void UpdateStyle()
        {
            // All three must exist; a null ThumbStyle leaves the thumb's current style in place
            // rather than clearing it.
            if ((SliderTrack != null) && (ThumbStyle != null) && (SliderTrack.Thumb != null))
            {
                SliderTrack.Thumb.Style = ThumbStyle;
            }
        }
        #endregion Update Functions
    }
}
