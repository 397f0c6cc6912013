/*
 * An adorner on a WindowPanel that hosts one horizontal and one vertical SnapIndicator. It places
 * each indicator at its own bound rectangle whenever it is arranged. Both rectangles are
 * registered as affecting measure, so changing either one re-runs layout. During that pass each
 * indicator is arranged and then shown or collapsed by SetVisibility, according to its rectangle's
 * size. With the default empty rectangles, both indicators stay collapsed until a caller sets a
 * rectangle wider or taller than one unit.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Lanterex.Windows.Controls.CanvasControl;

    public class SnappAdorner : Adorner
    {
        /// <summary>
        /// Inherits also lets descendants of this adorner pick up the value if they read this
        /// property.
        /// </summary>
        public static readonly DependencyProperty HorizontalBoundRectProperty =
            DependencyProperty.Register("HorizontalBoundRect", typeof(Rect), typeof(SnappAdorner),
                                        new FrameworkPropertyMetadata(new Rect(0, 0, 0, 0),
                                                                      FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                                      FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty VerticalBoundRectProperty =
            DependencyProperty.Register("VerticalBoundRect", typeof(Rect), typeof(SnappAdorner),
                                        new FrameworkPropertyMetadata(new Rect(0, 0, 0, 0),
                                                                      FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                                      FrameworkPropertyMetadataOptions.Inherits));

        private VisualCollection _visuals;
        private SnapIndicatorHorizontal _hChrome;
        private SnapIndicatorVertical _vChrome;

        public Rect HorizontalBoundRect
        {
            get { return (Rect)GetValue(HorizontalBoundRectProperty); }
            set { SetValue(HorizontalBoundRectProperty, value); }
        }

        public Rect VerticalBoundRect
        {
            get { return (Rect)GetValue(VerticalBoundRectProperty); }
            set { SetValue(VerticalBoundRectProperty, value); }
        }

        public SnappAdorner(WindowPanel windowPanel)
            : base(windowPanel)
        {
            this.SnapsToDevicePixels = true;

            _hChrome = new SnapIndicatorHorizontal();
            _vChrome = new SnapIndicatorVertical();
            // The collection parents both indicators to this adorner.
            _visuals = new VisualCollection(this);

            // The order of adding fixes the child indexes, 0 horizontal and 1 vertical. The
            // vertical indicator is therefore drawn above the horizontal one where they overlap.
            _visuals.Add(_hChrome);
            _visuals.Add(_vChrome);
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return _visuals.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Each indicator is arranged at its rectangle before its visibility is decided, so its
            // position is already current when it becomes visible.
            _hChrome.Arrange(HorizontalBoundRect);
            _hChrome.SetVisibility(HorizontalBoundRect);

            _vChrome.Arrange(VerticalBoundRect);
            _vChrome.SetVisibility(VerticalBoundRect);

            // The rectangles are in the adorner's own coordinates. The offered size is returned
            // unchanged, so the adorner keeps its full extent.
            return arrangeBounds;
        }
    }
}
