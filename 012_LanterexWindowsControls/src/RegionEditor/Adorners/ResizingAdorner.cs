/*
 * Moves or resizes a region from mouse presses on its thumbs. A press resolves the thumb under the
 * mouse, records the start point in the decorator's parent coordinates and the decorator's start
 * bounds, and captures the mouse. Each move is measured from that same start, so steps do not add
 * up rounding error. A move shifts Canvas.Left/Top; a resize snaps the new size, validates it and
 * anchors the edge opposite the dragged corner. Releasing the button clears the active thumb and
 * the capture. _activeThumb, _dragStart and _startBounds hold the drag state, and they are
 * meaningful only between press and release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.Adorners
{
    /// <summary>
    /// Moves and resizes a region on a Canvas. The adorned element is the region; the element
    /// placed on the Canvas (its decorator) is what gets moved (Canvas.Left/Top) and sized
    /// (Width/Height). A thumb over the whole region moves it, four corner thumbs resize it, and
    /// sizes are held to the Min/Max limits, the valid multiples and the list of valid heights.
    /// The thumbs leave the mouse events unhandled, so the adorner's own MouseDown, MouseMove and
    /// MouseUp reach its listeners, which read Resizing to tell a resize from a move.
    /// </summary>
    public class ResizingAdorner : Adorner
    {
        /// <summary>
        /// Corner size used whenever CornerThumbSize is 0 or less.
        /// </summary>
        private const double DefaultCornerThumbSize = 10;

        private readonly FrameworkElement _decorator;
        private readonly VisualCollection _visuals;
        private readonly Thumb _moveThumb;
        private readonly Thumb _topLeft, _topRight, _bottomLeft, _bottomRight;
        private Thumb _activeThumb;
        private Point _dragStart;
        private Rect _startBounds;
        /// <summary>
        /// Stays 0 until set, and 0 means the default size.
        /// </summary>
        private double _cornerThumbSize;
        private bool _resizable = true;
        private bool _movable = true;

        public ResizingAdorner(UIElement adornedElement, FrameworkElement decorator)
            : base(adornedElement)
        {
            _decorator = decorator;
            // Children are drawn in the order added. The corner thumbs come after the move thumb,
            // so they sit on top of it and take the press where the two overlap.
            _visuals = new VisualCollection(this);
            _moveThumb = AddThumb(Cursors.SizeAll);
            _moveThumb.Style = TransparentThumbStyle();
            _topLeft = AddThumb(Cursors.SizeNWSE);
            _topRight = AddThumb(Cursors.SizeNESW);
            _bottomLeft = AddThumb(Cursors.SizeNESW);
            _bottomRight = AddThumb(Cursors.SizeNWSE);
            // An empty list puts no limit on heights: IsValidSize accepts any height and Snap
            // skips the list.
            ValidVSizes = new List<int>();
        }

        /// <summary>True from the press on a corner thumb until the next press on the region.</summary>
        public bool Resizing { get; private set; }

        public List<int> ValidVSizes { get; set; }
        /// <summary>
        /// 0 or less applies no multiple rule. The same holds for ValidVSizesMultiple.
        /// </summary>
        public int ValidHSizesMultiple { get; set; }
        public int ValidVSizesMultiple { get; set; }
        /// <summary>0 means no upper limit.</summary>
        public int MaxHSize { get; set; }
        public int MaxVSize { get; set; }
        public int MinHSize { get; set; }
        public int MinVSize { get; set; }

        public Style DragThumbStyle
        {
            get { return _moveThumb.Style; }
            // Null falls back to the transparent style, so the move thumb can still be pressed
            // while nothing is drawn.
            set { _moveThumb.Style = value ?? TransparentThumbStyle(); }
        }

        public Style CornerThumbsStyle
        {
            get { return _topLeft.Style; }
            // The getter reads only the top-left thumb; setting through here keeps all four thumbs
            // the same.
            set { foreach (Thumb thumb in Corners) thumb.Style = value; }
        }

        /// <summary>0 or less gives the default size.</summary>
        public double CornerThumbSize
        {
            get { return _cornerThumbSize; }
            set
            {
                _cornerThumbSize = value;
                double size = value > 0 ? value : DefaultCornerThumbSize;
                foreach (Thumb thumb in Corners)
                {
                    thumb.Width = size;
                    thumb.Height = size;
                }
                InvalidateArrange();
            }
        }

        public Brush CornerThumbBackground
        {
            get { return _topLeft.Background; }
            set { foreach (Thumb thumb in Corners) thumb.Background = value; }
        }

        public double CornerThumbOpacity
        {
            get { return _topLeft.Opacity; }
            set { foreach (Thumb thumb in Corners) thumb.Opacity = value; }
        }

        public bool Resizable
        {
            get { return _resizable; }
            set
            {
                _resizable = value;
                // Collapsed corners cannot be pressed, so no resize can start. The move thumb is
                // not affected.
                foreach (Thumb thumb in Corners) thumb.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public bool Movable
        {
            get { return _movable; }
            set
            {
                _movable = value;
                // Only the cursor changes here. OnMouseLeftButtonDown is what refuses a move when
                // Movable is false.
                _moveThumb.Cursor = value ? Cursors.SizeAll : null;
            }
        }

        private IEnumerable<Thumb> Corners
        {
            // Builds a new array on each call.
            get { return new[] { _topLeft, _topRight, _bottomLeft, _bottomRight }; }
        }

        /// <summary>Sets the region's width if it is a valid width; returns whether it was.</summary>
        public bool SetWidth(double targetWidth)
        {
            if (!IsValidSize(targetWidth, MinHSize, MaxHSize, ValidHSizesMultiple, null))
            {
                return false;
            }
            _decorator.Width = targetWidth;
            return true;
        }

        /// <summary>Sets the region's height if it is a valid height; returns whether it was.</summary>
        public bool SetHeight(double targetHeight)
        {
            if (!IsValidSize(targetHeight, MinVSize, MaxVSize, ValidVSizesMultiple, ValidVSizes))
            {
                return false;
            }
            _decorator.Height = targetHeight;
            return true;
        }

        protected override int VisualChildrenCount
        {
            get { return _visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The thumbs are laid out against the adorned element's rendered size, not against
            // finalSize.
            Size size = AdornedElement.RenderSize;
            _moveThumb.Arrange(new Rect(size));
            double corner = _cornerThumbSize > 0 ? _cornerThumbSize : DefaultCornerThumbSize;
            double half = corner / 2;
            // Each corner thumb is centred on a corner, half outside the element. With size 10 and
            // width 200, the top-right thumb spans x 195 to 205.
            _topLeft.Arrange(new Rect(-half, -half, corner, corner));
            _topRight.Arrange(new Rect(size.Width - half, -half, corner, corner));
            _bottomLeft.Arrange(new Rect(-half, size.Height - half, corner, corner));
            _bottomRight.Arrange(new Rect(size.Width - half, size.Height - half, corner, corner));
            return finalSize;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The hit element may be part of a thumb's template, so FindThumb walks up from it to
            // the thumb.
            _activeThumb = FindThumb(e.OriginalSource as DependencyObject);
            // Reset on every press: a press on the move thumb or off any thumb sets it to false.
            Resizing = _activeThumb != null && _activeThumb != _moveThumb;
            if (_activeThumb == null || (!Resizing && !Movable))
            {
                _activeThumb = null;
                return;
            }
            // Measured in the decorator's parent (the Canvas) so that the point does not shift as
            // the decorator itself moves.
            _dragStart = e.GetPosition(Container);
            // An unset Canvas.Left/Top reads as 0, and an unset Width/Height falls back to the
            // actual size.
            _startBounds = new Rect(Left, Top, CurrentWidth, CurrentHeight);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Moves with no accepted press, or after the capture was lost, are ignored.
            if (_activeThumb == null || !IsMouseCaptured)
            {
                return;
            }
            Vector delta = e.GetPosition(Container) - _dragStart;
            if (!Resizing)
            {
                // Moves are not held within the canvas or any bounds.
                Canvas.SetLeft(_decorator, _startBounds.Left + delta.X);
                Canvas.SetTop(_decorator, _startBounds.Top + delta.Y);
                return;
            }

            // Left and top corners grow the region when dragged left or up, so their delta is
            // negated.
            bool left = _activeThumb == _topLeft || _activeThumb == _bottomLeft;
            bool top = _activeThumb == _topLeft || _activeThumb == _topRight;
            // Start width 100, dragged 37 right, multiple 16: 137/16 is 8.5625, which rounds to 9,
            // giving 144.
            double width = Snap(_startBounds.Width + (left ? -delta.X : delta.X), MinHSize, MaxHSize, ValidHSizesMultiple, null);
            double height = Snap(_startBounds.Height + (top ? -delta.Y : delta.Y), MinVSize, MaxVSize, ValidVSizesMultiple, ValidVSizes);
            // The left edge moves only when the width was accepted, keeping the right edge where
            // it started. If the snapped value fails validation, for example a listed height above
            // MaxVSize, size and position stay unchanged.
            if (SetWidth(width) && left)
            {
                Canvas.SetLeft(_decorator, _startBounds.Right - width);
            }
            if (SetHeight(height) && top)
            {
                Canvas.SetTop(_decorator, _startBounds.Bottom - height);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_activeThumb != null)
            {
                _activeThumb = null;
                ReleaseMouseCapture();
            }
        }

        private IInputElement Container
        {
            // Falls back to the decorator itself when it has no visual parent.
            get { return (VisualTreeHelper.GetParent(_decorator) as IInputElement) ?? _decorator; }
        }

        private double Left
        {
            get { double value = Canvas.GetLeft(_decorator); return double.IsNaN(value) ? 0 : value; }
        }

        private double Top
        {
            get { double value = Canvas.GetTop(_decorator); return double.IsNaN(value) ? 0 : value; }
        }

        private double CurrentWidth
        {
            // Width is NaN when not set explicitly, so the laid-out width is used.
            get { return double.IsNaN(_decorator.Width) ? _decorator.ActualWidth : _decorator.Width; }
        }

        private double CurrentHeight
        {
            get { return double.IsNaN(_decorator.Height) ? _decorator.ActualHeight : _decorator.Height; }
        }

        private Thumb FindThumb(DependencyObject source)
        {
            // The walk stops at the adorner, so only elements inside it are considered.
            while (source != null && source != this)
            {
                Thumb thumb = source as Thumb;
                if (thumb != null && (thumb == _moveThumb || Corners.Contains(thumb)))
                {
                    return thumb;
                }
                source = VisualTreeHelper.GetParent(source);
            }
            return null;
        }

        private static bool IsValidSize(double size, int min, int max, int multiple, List<int> validSizes)
        {
            // Min is inclusive, and a max of 0 or less sets no upper limit.
            if (size < min || (max > 0 && size > max))
            {
                return false;
            }
            // With multiple 16, a size of 144 passes and 150 fails, because 150 % 16 is 6.
            if (multiple > 0 && Math.Abs(size % multiple) > 0)
            {
                return false;
            }
            // The size is truncated before the lookup, so 300.7 matches a listed 300.
            return validSizes == null || validSizes.Count == 0 || validSizes.Contains((int)size);
        }

        /// <summary>The valid size nearest to size.</summary>
        private static double Snap(double size, int min, int max, int multiple, List<int> validSizes)
        {
            if (validSizes != null && validSizes.Count > 0)
            {
                // A non-empty list overrides min, max and multiple. OrderBy is stable, so a tie
                // goes to the earlier entry: for the list 200, 400, a size of 300 gives 200.
                return validSizes.OrderBy(valid => Math.Abs(valid - size)).First();
            }
            if (multiple > 0)
            {
                size = Math.Round(size / multiple) * multiple;
                // Min is rounded up and max down to the multiple: with min 50, max 100 and
                // multiple 16, they become 64 and 96.
                min = (int)(Math.Ceiling((double)min / multiple) * multiple);
                if (max > 0)
                {
                    max = max / multiple * multiple;
                }
            }
            if (max > 0 && size > max)
            {
                size = max;
            }
            // Min is applied last, so it wins when it exceeds max.
            return Math.Max(size, min);
        }

        private Thumb AddThumb(Cursor cursor)
        {
            // AdornerThumb does no work on button press or release, so a press never starts the
            // Thumb's own drag. It stays unhandled and reaches the adorner.
            Thumb thumb = new AdornerThumb { Cursor = cursor };
            _visuals.Add(thumb);
            return thumb;
        }

        private static Style TransparentThumbStyle()
        {
            // A transparent background draws nothing but still counts for hit testing.
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            Style style = new Style(typeof(Thumb));
            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(Thumb)) { VisualTree = border }));
            return style;
        }

        /// <summary>A thumb that leaves the mouse button events to the adorner.</summary>
        private class AdornerThumb : Thumb
        {
            /// <summary>
            /// Leaving out the base call skips Thumb's capture, DragStarted and marking the event
            /// handled.
            /// </summary>
            protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
            {
            }

            protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
            {
            }
        }
    }
}
