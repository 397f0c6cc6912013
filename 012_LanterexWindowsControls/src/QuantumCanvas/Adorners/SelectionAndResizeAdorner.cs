/*
 * Hosts a single ReSizeChrome as the only visual child of an adorner placed on a WindowPanel. It
 * positions the chrome at BoundRect during arrange. BoundRect is registered as affecting measure,
 * so setting it invalidates layout and the chrome is moved on the next pass. The two visual-child
 * overrides expose the collection so that WPF can render and hit-test the chrome.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Lanterex.Windows.Controls.CanvasControl;

    public class SelectionAndResizeAdorner : Adorner
    {
        public static readonly DependencyProperty BoundRectProperty =
            DependencyProperty.Register("BoundRect", typeof(Rect), typeof(SelectionAndResizeAdorner),
                                        new FrameworkPropertyMetadata(new Rect(0, 0, 0, 0),
                                                                      FrameworkPropertyMetadataOptions.AffectsMeasure));

        private VisualCollection _visuals;
        private ReSizeChrome _chrome;

        public Rect BoundRect
        {
            get { return (Rect)GetValue(BoundRectProperty); }
            set { SetValue(BoundRectProperty, value); }
        }

        public SelectionAndResizeAdorner(WindowPanel windowPanel)
            : base(windowPanel)
        {
            this.SnapsToDevicePixels = true;

            _chrome = new ReSizeChrome();

            // The collection is parented to this adorner, which makes the chrome a visual child of
            // it.
            _visuals = new VisualCollection(this);
            _visuals.Add(_chrome);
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
            // BoundRect is taken in the adorner's own coordinate space. The adorner still reports
            // the full size it was offered.
            _chrome.Arrange(BoundRect);

            return arrangeBounds;
        }
    }
}
