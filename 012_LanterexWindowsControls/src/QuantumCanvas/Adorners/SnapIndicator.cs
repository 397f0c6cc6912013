/*
 * Defines a lookless control whose four double properties hold a segment from (StartX, StartY) to
 * (EndX, EndY). Any change to them causes a new arrange and render. Two empty subclasses give the
 * horizontal and vertical indicators distinct types. The default style key is overridden only for
 * SnapIndicator, so the subclasses inherit that key and resolve to the SnapIndicator default
 * style. SetVisibility lets a host hide an indicator whose layout rectangle is degenerate.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System.Windows;
    using System.Windows.Controls;
    using ControlHelperLib;

    public class SnapIndicator : Control
    {
        public static readonly DependencyProperty StartXProperty;
        public static readonly DependencyProperty StartYProperty;
        public static readonly DependencyProperty EndXProperty;
        public static readonly DependencyProperty EndYProperty;

        static SnapIndicator()
        {
            // AffectsArrange plus AffectsRender means setting any coordinate re-arranges and
            // redraws the control, without a new measure.
            StartXProperty = DependencyProperty.Register("StartX", typeof(double), typeof(SnapIndicator), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));
            StartYProperty = DependencyProperty.Register("StartY", typeof(double), typeof(SnapIndicator), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));
            EndXProperty = DependencyProperty.Register("EndX", typeof(double), typeof(SnapIndicator), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));
            EndYProperty = DependencyProperty.Register("EndY", typeof(double), typeof(SnapIndicator), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

            // Makes the theme lookup use the SnapIndicator type as the key for its default style
            // and template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SnapIndicator), new FrameworkPropertyMetadata(typeof(SnapIndicator)));
        }

        #region Properties

        public double StartX
        {
            get { return (double)GetValue(StartXProperty); }
            set { SetValue(StartXProperty, value); }
        }

        public double StartY
        {
            get { return (double)GetValue(StartYProperty); }
            set { SetValue(StartYProperty, value); }
        }

        public double EndX
        {
            get { return (double)GetValue(EndXProperty); }
            set { SetValue(EndXProperty, value); }
        }

        public double EndY
        {
            get { return (double)GetValue(EndYProperty); }
            set { SetValue(EndYProperty, value); }
        }

        #endregion

        /// <summary>
        /// The control stays visible when either side exceeds one unit and collapses otherwise.
        /// Example: 0x0 and 1x1 collapse, while a 0x5 vertical strip stays visible.
        /// </summary>
        public void SetVisibility(Rect rect)
        {   
            Visibility = ((rect.Width > 1) || (rect.Height > 1)) ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Adds no behaviour; the separate type lets SnappAdorner keep its horizontal child apart from
    /// its vertical one.
    /// </summary>
    public class SnapIndicatorHorizontal : SnapIndicator
    {
        public SnapIndicatorHorizontal()
            : base()
        {
        }
    }

    public class SnapIndicatorVertical : SnapIndicator
    {
        public SnapIndicatorVertical()
            : base()
        {
        }
    }
}
