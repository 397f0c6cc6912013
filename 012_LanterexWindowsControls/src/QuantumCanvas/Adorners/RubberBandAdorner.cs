/*
 * Draws a translucent yellow, white-dashed rectangle over a CanvasConfigurator, stretching from a
 * fixed start point to the current mouse position. A class handler for mouse moves on every
 * ScrollContentPresenter is registered once, in the static constructor. It forwards each move to
 * the most recently constructed adorner through a weak reference. That adorner only invalidates
 * its visual, so OnRender reads the mouse position again and redraws the band. At construction,
 * the start point is shifted from WindowPanel coordinates into the configurator's coordinates.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Lanterex.Windows.Controls.CanvasControl;

    public class RubberBandAdorner : Adorner
    {
        private Point _startPoint = new Point();
        private Brush _fillBrush;
        private Pen _borderPen;
        /// <summary>
        /// Holds only the latest instance, because each constructor overwrites it. Being weak, it
        /// does not keep a discarded adorner alive; a collected target simply stops receiving
        /// moves.
        /// </summary>
        private static readonly WeakReference<RubberBandAdorner> _activeAdorner = new WeakReference<RubberBandAdorner>(null);

        static RubberBandAdorner()
        {
            // Passing true makes the handler run even when another handler has already marked the
            // move as handled, so the band keeps following the pointer.
            EventManager.RegisterClassHandler(typeof(ScrollContentPresenter), UIElement.MouseMoveEvent
                                          , new MouseEventHandler(OnClassMouseMove), true);
        }

        private static void OnClassMouseMove(object sender, MouseEventArgs e)
        {
            RubberBandAdorner adorner;
            if (_activeAdorner.TryGetTarget(out adorner))
            {
                adorner.OnMouseMove(sender, e);
            }
        }

        public RubberBandAdorner(CanvasConfigurator canvasConfigurator, Point canvasStartPoint)
            : base(canvasConfigurator)
        {
            _startPoint = GetPointRelativeToWindowPanel(canvasConfigurator, canvasStartPoint);

            CreateBrushAndPen();

            this.SnapsToDevicePixels = true;
            _activeAdorner.SetTarget(this);
        }

        private Point GetPointRelativeToWindowPanel(CanvasConfigurator canvasConfigurator, Point point)
        {
            // Adds the panel's offset inside the configurator. Example: if WindowPanel's origin
            // sits at (20,10), the canvas point (5,5) becomes (25,15).
            Point boardPanelCoordinates = canvasConfigurator.WindowPanel.TranslatePoint(new Point(0, 0), canvasConfigurator);
            return new Point(point.X + boardPanelCoordinates.X, point.Y + boardPanelCoordinates.Y);
        }

        private void CreateBrushAndPen()
        {
            _fillBrush = new SolidColorBrush(Colors.Yellow);
            _fillBrush.Opacity = 0.1;

            SolidColorBrush brush = new SolidColorBrush(Colors.White);

            _borderPen = new Pen(brush, 1);
            _borderPen.DashStyle = DashStyles.Dash;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Clamps the position to the adorner's area. The upper bounds apply only once RenderSize
        /// is positive, so before the first layout only negative values are clamped. Example:
        /// (-4,300) with a 200x250 render size becomes (0,250).
        /// </summary>
        private Point GetCurrentMousePosition()
        {
            Point currentPosition = Mouse.GetPosition(AdornedElement);
            currentPosition.X = Math.Max(0, currentPosition.X);
            currentPosition.Y = Math.Max(0, currentPosition.Y);

            if (this.RenderSize.Width > 0)
            {
                currentPosition.X = Math.Min(this.RenderSize.Width, currentPosition.X);
            }

            if (this.RenderSize.Height > 0)
            {
                currentPosition.Y = Math.Min(this.RenderSize.Height, currentPosition.Y);
            }
            return currentPosition;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // A transparent brush, unlike a null one, makes the whole adorner area hit-testable.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(this.RenderSize));
            Point currentMousePosition = GetCurrentMousePosition();

            // A Rect built from two points normalises its corners, so dragging left of or above
            // the start point still yields a positive width and height.
            dc.DrawGeometry(_fillBrush, _borderPen, new RectangleGeometry(new Rect(_startPoint, currentMousePosition)));

            base.OnRender(dc);
        }
    }
}
