using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.ViewportControl
{
    /// <summary>
    /// Describes changes in a shapes position or size
    /// </summary>
    public class ResizeThumb : Thumb
    {
        private ContentControl _designerItem;
        private Canvas _canvas;
        private const int MINIMUM_XY = 0;

        /// <summary>
        /// Specifies if it is resizable;
        /// </summary>
        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable", typeof(bool), typeof(ResizeThumb),
            new UIPropertyMetadata(true, new PropertyChangedCallback(OnIsResizableProperty)));

        private static void OnIsResizableProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Gets or sets the new ScaleTransform Value.
        /// </summary>
        public ScaleTransform NewScaleTransform
        {
            get => (ScaleTransform)GetValue(NewScaleTransformProperty);
            set => SetValue(NewScaleTransformProperty, value);
        }

        public static readonly DependencyProperty NewScaleTransformProperty =
            DependencyProperty.Register("NewScaleTransform", typeof(ScaleTransform), typeof(ResizeThumb),
            new UIPropertyMetadata(new ScaleTransform(1, 1), new PropertyChangedCallback(OnNewScaleTransformPropertyChanged)));

        private static void OnNewScaleTransformPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Determines when and if resolution has changed.
        /// </summary>

        public bool HasResolutionChanged
        {
            get => (bool)GetValue(HasResolutionChangedProperty);
            set => SetValue(HasResolutionChangedProperty, value);
        }

        public static readonly DependencyProperty HasResolutionChangedProperty =
            DependencyProperty.Register("HasResolutionChanged", typeof(bool), typeof(ResizeThumb),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnHasResolutionChangedProperty)));

        private static void OnHasResolutionChangedProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Event called when size of component has changed.
        /// </summary>
        internal event Action<ContentControl, double, double> SizeChanged;

        /// <summary>
        /// Initializes a new instance and hooks up the drag handlers.
        /// </summary>
        public ResizeThumb()
        {
            DragStarted += ResizeThumb_DragStarted;
            DragDelta += ResizeThumb_DragDelta;

            Loaded += (s, e) =>
            {
                _designerItem = DataContext as ContentControl;

                if (_designerItem != null)
                {
                    _canvas = VisualTreeHelper.GetParent(_designerItem) as Canvas;
                }
            };
        }

        /// <summary>
        /// Invoke when mouse button has left button up.
        /// </summary>
        /// <param name="e">Mouse button event.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            e.Handled = false;
        }

        /// <summary>
        /// Invoke when drag has started.
        /// </summary>
        /// <param name="sender">The object for the drag has started</param>
        /// <param name="e">Contains the data of the drag has started.</param>
        private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (!IsResizable)
            {
                e.Handled = true;
                return;
            }

            if (_designerItem == null)
            {
                _designerItem = DataContext as ContentControl;
            }

            if (_designerItem != null && _canvas == null)
            {
                _canvas = VisualTreeHelper.GetParent(_designerItem) as Canvas;
            }
        }

        /// <summary>
        /// Invoke when the drag position has changed.
        /// </summary>
        /// <param name="sender">The object for the drag has deltaed</param>
        /// <param name="e">Contains the data of drag has deltaed.</param>
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!IsResizable)
            {
                e.Handled = true;
                return;
            }

            if (_designerItem != null)
            {
                double top = Canvas.GetTop(_designerItem);
                double left = Canvas.GetLeft(_designerItem);
                double right = left + _designerItem.Width;
                double bottom = top + _designerItem.Height;
                Point newLocation = new Point(left, top);
                Size newSize = new Size(_designerItem.Width, _designerItem.Height);
                double deltaVertical = e.VerticalChange;
                double deltaHorizontal = e.HorizontalChange;
                double originalAspectRatio = _designerItem.Width / _designerItem.Height;

                try
                {
                    switch (VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            switch (HorizontalAlignment)
                            {
                                case HorizontalAlignment.Left:
                                    newSize = ModifySizeToMaintainAspectRatio(originalAspectRatio, InvertDelta(deltaHorizontal), InvertDelta(deltaVertical));
                                    newLocation.X = right - newSize.Width;
                                    newLocation.Y = bottom - newSize.Height;
                                    KeepToCanvasBoundsNorthWest(ref newLocation, ref newSize, originalAspectRatio, bottom, right);
                                    break;
                                case HorizontalAlignment.Right:
                                    newSize = ModifySizeToMaintainAspectRatio(originalAspectRatio, deltaHorizontal, InvertDelta(deltaVertical));
                                    newLocation.Y = bottom - newSize.Height;
                                    KeepToCanvasBoundsNorthEast(ref newLocation, ref newSize, originalAspectRatio, bottom);
                                    break;
                                case HorizontalAlignment.Center:
                                    newSize.Height = _designerItem.Height - deltaVertical;
                                    newLocation.Y = bottom - newSize.Height;
                                    KeepToCanvasBoundsNorth(ref newLocation, ref newSize);
                                    break;
                            }
                            break;
                        case VerticalAlignment.Bottom:
                            switch (HorizontalAlignment)
                            {
                                case HorizontalAlignment.Left:
                                    newSize = ModifySizeToMaintainAspectRatio(originalAspectRatio, InvertDelta(deltaHorizontal), deltaVertical);
                                    newLocation.X = right - newSize.Width;
                                    KeepToCanvasBoundsSouthWest(ref newLocation, ref newSize, originalAspectRatio, right);
                                    break;
                                case HorizontalAlignment.Right:
                                    newSize = ModifySizeToMaintainAspectRatio(originalAspectRatio, deltaHorizontal, deltaVertical);
                                    KeepToCanvasBoundsSouthEast(newLocation, ref newSize, originalAspectRatio);
                                    break;
                                case HorizontalAlignment.Center:
                                    newSize.Height = _designerItem.Height + deltaVertical;
                                    KeepToCanvasBoundsSouth(newLocation, ref newSize);
                                    break;
                            }
                            break;
                        case VerticalAlignment.Center:
                            switch (HorizontalAlignment)
                            {
                                case HorizontalAlignment.Left:
                                    newSize.Width = _designerItem.Width - deltaHorizontal;
                                    newLocation.X = right - newSize.Width;
                                    KeepToCanvasBoundsWest(ref newLocation, ref newSize);
                                    break;
                                case HorizontalAlignment.Right:
                                    newSize.Width = _designerItem.Width + deltaHorizontal;
                                    KeepToCanvasBoundsEast(newLocation, ref newSize);
                                    break;
                            }
                            break;
                    }

                    if (newSize.Height >= _designerItem.MinHeight && newSize.Width >= _designerItem.MinWidth)
                    {
                        Canvas.SetLeft(_designerItem, newLocation.X);
                        Canvas.SetTop(_designerItem, newLocation.Y);
                        _designerItem.Width = newSize.Width;
                        _designerItem.Height = newSize.Height;
                        OnSizeChanged(_designerItem, Canvas.GetLeft(_designerItem), Canvas.GetTop(_designerItem));
                    }                    
                }
                catch (ArgumentException)
                {
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Inverts the sign of an input change.
        /// </summary>
        /// <param name="delta">An input information.</param>
        /// <returns>Delta value.</returns>
        private static double InvertDelta(double delta)
        {
            return delta * -1;
        }

        /// <summary>
        /// This will alter the new Size such as the aspect ratio is mainted.  It
        /// uses whichever of the two deltas gives the wider result and derives
        /// the other dimension from the aspect ratio.
        /// </summary>
        /// <param name="originalAspectRatio">An aspect ratio</param>
        /// <param name="deltaHorizontal">Horizontal change of input.</param>
        /// <param name="deltaVertical">Vertical change of input.</param>
        /// <returns>The new size.</returns>
        private Size ModifySizeToMaintainAspectRatio(double originalAspectRatio, double deltaHorizontal, double deltaVertical)
        {
            Size newSize = new Size();

            try
            {
                if ((_designerItem.Width + deltaHorizontal) / (_designerItem.Height + deltaVertical) > originalAspectRatio)
                {
                    //while aspect ratio is maintained, change size
                    newSize.Width = _designerItem.Width + deltaHorizontal;
                    newSize.Height = newSize.Width / originalAspectRatio;
                }
                else
                {
                    //while aspect ratio is maintained, change size
                    newSize.Height = _designerItem.Height + deltaVertical;
                    newSize.Width = newSize.Height * originalAspectRatio;
                }                
            }
            catch (ArgumentException)
            {
                newSize.Width = 0;
                newSize.Height = 0;
            }            

            return newSize;
        }

        /// <summary>
        /// Keeps the new location and the new size to the North-West given a bottom and a right.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="originalAspectRatio">An original aspect ratio.</param>
        /// <param name="bottom">The inputed bottom.</param>
        /// <param name="right">The inputed right.</param>
        private static void KeepToCanvasBoundsNorthWest(ref Point newLocation, ref Size newSize, double originalAspectRatio, double bottom, double right)
        {
            if (Math.Round(newLocation.X) < 0)
            {
                newSize.Width += newLocation.X;
                newLocation.X = 0;
                newSize.Height = newSize.Width / originalAspectRatio;
                newLocation.Y = bottom - newSize.Height;
            }

            if (Math.Round(newLocation.Y) < 0)
            {
                newSize.Height += newLocation.Y;
                newLocation.Y = 0;
                newSize.Width = newSize.Height * originalAspectRatio;
                newLocation.X = right - newSize.Width;
            }
        }

        /// <summary>
        /// Keeps the new location and the new size to the North-East given a bottom.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="originalAspectRatio">An original aspect ratio.</param>
        /// <param name="bottom">The inputed bottom.</param>
        private void KeepToCanvasBoundsNorthEast(ref Point newLocation, ref Size newSize, double originalAspectRatio, double bottom)
        {
            if (Math.Round(newLocation.Y) < 0)
            {
                newSize.Height += newLocation.Y;
                newLocation.Y = 0;
                newSize.Width = newSize.Height * originalAspectRatio;
            }

            if (Math.Round(newLocation.X + newSize.Width) > _canvas.ActualWidth)
            {
                newSize.Width = _canvas.ActualWidth - newLocation.X;
                newSize.Height = newSize.Width / originalAspectRatio;
                newLocation.Y = bottom - newSize.Height;
            }
        }

        /// <summary>
        /// Keeps the new location and the new size to the South-West given a right.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="originalAspectRatio">An original aspect ratio.</param>
        /// <param name="right">The inputed right.</param>
        private void KeepToCanvasBoundsSouthWest(ref Point newLocation, ref Size newSize, double originalAspectRatio, double right)
        {
            if (Math.Round(newLocation.Y + newSize.Height) > _canvas.ActualHeight)
            {
                newSize.Height = _canvas.ActualHeight - newLocation.Y;
                newSize.Width = newSize.Height * originalAspectRatio;
                newLocation.X = right - newSize.Width;
            }

            if (Math.Round(newLocation.X) < 0)
            {
                newSize.Width += newLocation.X;
                newLocation.X = 0;
                newSize.Height = newSize.Width / originalAspectRatio;
            }
        }

        /// <summary>
        /// Keeps the new location and the new size to the South-East.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="originalAspectRatio">An original aspect ratio.</param>
        private void KeepToCanvasBoundsSouthEast(Point newLocation, ref Size newSize, double originalAspectRatio)
        {
            if (Math.Round(newLocation.X + newSize.Width) > _canvas.ActualWidth)
            {
                newSize.Width = _canvas.ActualWidth - newLocation.X;
                newSize.Height = newSize.Width / originalAspectRatio;
            }

            if (Math.Round(newLocation.Y + newSize.Height) > _canvas.ActualHeight)
            {
                newSize.Height = _canvas.ActualHeight - newLocation.Y;
                newSize.Width = newSize.Height * originalAspectRatio;
            }
        }

        /// <summary>
        /// Keeps the new location and the new size to the North.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        private static void KeepToCanvasBoundsNorth(ref Point newLocation, ref Size newSize)
        {
            if (Math.Round(newLocation.Y) < 0)
            {
                newSize.Height += newLocation.Y;
                newLocation.Y = 0;
            }
        }

        /// <summary>
        /// Keeps the new location and the new size to the South.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        private void KeepToCanvasBoundsSouth(Point newLocation, ref Size newSize)
        {
            if (Math.Round(newLocation.Y + newSize.Height) > _canvas.ActualHeight)
            {
                newSize.Height = _canvas.ActualHeight - newLocation.Y;
            }
        }

        /// <summary>
        /// Keeps the new location and the new width to the West.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        private static void KeepToCanvasBoundsWest(ref Point newLocation, ref Size newSize)
        {
            if (Math.Round(newLocation.X) < 0)
            {
                newSize.Width += newLocation.X;
                newLocation.X = 0;
            }
        }

        /// <summary>
        /// Keeps the new location and the new width to the East.
        /// </summary>
        /// <param name="newLocation">The new location.</param>
        /// <param name="newSize">The new size.</param>
        private void KeepToCanvasBoundsEast(Point newLocation, ref Size newSize)
        {
            if (Math.Round(newLocation.X + newSize.Width) > _canvas.ActualWidth)
            {
                newSize.Width = _canvas.ActualWidth - newLocation.X;
            }
        }

        /// <summary>
        /// Invoke when occurs a change in size.
        /// </summary>
        /// <param name="ctl">Represents a control with a single piece of content and it provides properties that are used to customize the appearance of that content.</param>
        /// <param name="left">Specifies the distance between canvas's left and the borders of a control.</param>
        /// <param name="top">Specifies the distance between canvas's top and the borders of a control.</param>
        protected virtual void OnSizeChanged(ContentControl ctl, double left, double top)
        {
            SizeChanged?.Invoke(ctl, left, top);
        }
    }
}
