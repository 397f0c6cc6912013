/*
 * Draws a repeating grid pattern across the decorator's full rendered size, in its own render
 * layer beneath its child. All three dependency properties share one change callback, which only
 * raises a dirty flag. Each property is also registered to affect rendering, so a change leads to
 * OnRender. OnRender rebuilds the cached brush from CellSize and GridOffset only when that flag is
 * set. Nothing is drawn, and no brush is built, while ShowGridLine is false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;

namespace Lanterex.Windows.Controls.ScreenControl
{
    /// <summary>
    /// File Name   : DecoratorGrid.cs
    /// Class Name  : DecoratorGrid
    /// 
    /// Description : At this layer, this is the decorator that overlays the screens with the 
    /// grid pattern.
    /// </summary>
    /// <remarks>
    /// This type defines the class or struct that is used as a <c>Decorator</c>
    /// The grid decorator decorates visually all elements. Additionally, this Grid
    /// decorator calculates and applies defined grid pattern for the contained screens.
    /// </remarks>
    public class DecoratorGrid : Decorator
    {
        /// <summary>
        /// Defaults to a 2 by 2 cell; a new value marks the brush dirty and requests a new render
        /// pass.
        /// </summary>
        public static readonly DependencyProperty CellSizeProperty =
            DependencyProperty.Register("CellSize",
                                        typeof(Size),
                                        typeof(DecoratorGrid),
                                        new FrameworkPropertyMetadata(new Size(2, 2),
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            new PropertyChangedCallback(SetDirtyBrush)));

        public Size CellSize
        {
            get { return ((Size)GetValue(CellSizeProperty)); }
            set { SetValue(CellSizeProperty, value); }
        }


        /// <summary>
        /// If a property that affects the grid brush was changed, 
        /// then mark the brush for rebuilding.
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void SetDirtyBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DecoratorGrid)._isBrushDirty = true;
        }


        /// <summary>
        /// Defaults to (0, 0); like CellSize, it is passed to RectangleBrush.GetBrush when the
        /// brush is rebuilt.
        /// </summary>
        public static readonly DependencyProperty GridOffsetProperty =
            DependencyProperty.Register("GridOffset",
                                        typeof(Point),
                                        typeof(DecoratorGrid),
                                        new FrameworkPropertyMetadata(new Point(0, 0),
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            new PropertyChangedCallback(SetDirtyBrush)));


        /// <summary>
        /// The grid line offset of the Decorator Grid
        /// </summary>
        public Point GridOffset
        {
            get { return ((Point)GetValue(GridOffsetProperty)); }
            set { SetValue(GridOffsetProperty, value); }
        }


        /// <summary>
        /// Off by default, so a new decorator draws nothing of its own until this is set; changing
        /// it also marks the brush dirty, although the brush is built without it.
        /// </summary>
        public static readonly DependencyProperty ShowGridLineProperty =
            DependencyProperty.Register("ShowGridLine",
                                        typeof(bool),
                                        typeof(DecoratorGrid),
                                        new FrameworkPropertyMetadata(false,
                                            FrameworkPropertyMetadataOptions.AffectsRender, 
                                            new PropertyChangedCallback(SetDirtyBrush)));


        public bool ShowGridLine
        {
            get { return ((bool)GetValue(ShowGridLineProperty)); }
            set { SetValue(ShowGridLineProperty, value); }
        }

        /// <summary>
        /// Cached brush, reused across renders until one of the three properties changes; it stays
        /// null until the first render with the grid shown.
        /// </summary>
        private VisualBrush _brush;
        /// <summary>
        /// Set to true at construction, so the first visible render builds the brush.
        /// </summary>
        private bool _isBrushDirty;


        public DecoratorGrid()
        {
            // Aligns rendering to device pixels, which keeps the edges of the drawn pattern from
            // blurring across pixel boundaries.
            base.SnapsToDevicePixels = true;
            _isBrushDirty = true;
        }


        private void CreateBrush()
        {
            // Clearing the flag here means later renders reuse this brush until a property
            // callback sets the flag again.
            _brush = RectangleBrush.GetBrush(CellSize, GridOffset);
            _isBrushDirty = false;
        }


        protected override void OnRender(DrawingContext drawingContext)
        {   
            // Returning here also skips the rebuild, so a property change made while hidden is
            // applied only when the grid is next shown.
            if (!ShowGridLine)
            {
                return;
            }

            if (_isBrushDirty)
            {
                CreateBrush();
            }

            // Fills the area from (0, 0) to ActualWidth by ActualHeight with the brush and no
            // outline pen; a 300 by 200 decorator gets one 300 by 200 rectangle.
            drawingContext.DrawRectangle(_brush, null, new Rect(0, 0, ActualWidth, ActualHeight));
        }
    }
}
