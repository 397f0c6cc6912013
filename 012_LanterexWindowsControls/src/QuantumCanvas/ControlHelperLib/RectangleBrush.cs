/*
 * Builds a tiled grid-line brush: a cell-sized visual with a thin white line across its top and a
 * thin gray line down its left edge, repeated over whatever the brush paints. Offset moves the
 * tiling origin so the lines can line up with content that does not start at 0,0.
 */
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    public static class RectangleBrush
    {
        /// <summary>
        /// Thickness of both lines, half a unit.
        /// </summary>
        private const double LineSharpness = 0.5;

        public static VisualBrush GetBrush(Size cellSize, Point Offset)
        {
            Rectangle rectangle = new Rectangle();
            rectangle.Width = cellSize.Width;
            rectangle.Height = LineSharpness;
            rectangle.Fill = Brushes.White;
            rectangle.VerticalAlignment = VerticalAlignment.Top;
            rectangle.HorizontalAlignment = HorizontalAlignment.Left;

            Rectangle rectangle1 = new Rectangle();
            rectangle1.Width = LineSharpness;
            rectangle1.Height = cellSize.Height;
            rectangle1.Fill = Brushes.Gray;
            rectangle1.VerticalAlignment = VerticalAlignment.Top;
            rectangle1.HorizontalAlignment = HorizontalAlignment.Left;

            // Both rectangles are aligned to the top left, so they overlap in the corner instead
            // of being stretched to fill the grid.
            var grid = new Grid();
            grid.Children.Add(rectangle);
            grid.Children.Add(rectangle1);

            // Absolute units make each tile exactly one cell starting at Offset: a 50x20 cell with
            // offset (10,5) puts vertical tile edges at x = 10, 60, 110.
            Rect viewport = new Rect(Offset.X, Offset.Y, cellSize.Width, cellSize.Height);
            Rect viewBox = new Rect(0, 0, cellSize.Width, cellSize.Height);

            VisualBrush visualBrush = new VisualBrush(grid)
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.Fill,
                Viewport = viewport,
                Viewbox = viewBox,
                ViewportUnits = BrushMappingMode.Absolute,
                ViewboxUnits = BrushMappingMode.Absolute
            };
            return visualBrush;
        }
    }
}
