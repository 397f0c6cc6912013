/*
 * Builds a Canvas that holds 17 columns and 13 rows of square cells separated by 1-unit grid
 * lines, sized from a requested width, and gives it a horizontal blue gradient background. All the
 * sizing happens once in the constructor. Afterwards only the background can change, and Pattern,
 * Width and Height expose the finished canvas.
 */
namespace Lanterex.Windows.Controls.ViewportControl.TestPattern
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// content of the viewport background layer
    /// </summary>
    public class ViewportLayerContent
    {
        private const int MIN_ROWS = 0;
        private const int MIN_COLS = 0;

        private readonly Canvas _canvasMain;
        private readonly int _mNGridRows;				// number of rows in the grid
        private readonly int _mNGridCols;				// number of columns in the grid
        private readonly int _mCellSize;
        private readonly int _mGridLineSize;
        private Brush _windowLayerBackground;

        public Brush WindowLayerBackground
        {
            get
            {
                // The default gradient is built lazily on first read and then reused. It runs left
                // to right across the middle of the canvas.
                if (_windowLayerBackground == null)
                {
                    var l = new LinearGradientBrush();
                    l.StartPoint = new Point(0, 0.5);
                    l.EndPoint = new Point(1, 0.5);
                    l.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#2E8FFF"), 0.0));
                    l.GradientStops.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#36D4FF"), 1.0));

                    _windowLayerBackground = l;
                }
                return _windowLayerBackground;
            }
            set
            {
                _windowLayerBackground = value;
                // The setter goes back through the getter, so assigning null restores the default
                // gradient instead of clearing the canvas background.
                _canvasMain.Background = this.WindowLayerBackground;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewportLayerContent(int iWidth)
        {
            this._canvasMain = new Canvas();
            //defaults to 13 rows
            this._mNGridRows = 13;
            // Keeps the row count at zero or above. The column count below follows the same rule.
            if (_mNGridRows < 0) _mNGridRows = 0;

            //defaults to 17 columns
            this._mNGridCols = 17;
            if (_mNGridCols < 0) _mNGridCols = 0;

            this._mGridLineSize = 1;

            if (iWidth > 30)
            {
                double iWidthLocal = iWidth;
                // The cell size is whatever remains after the 18 vertical grid lines are taken
                // out, divided among the 17 columns and truncated. For a width of 400, (400 - 18)
                // / 17 = 22.47, which gives 22.
                this._mCellSize = (int)((iWidthLocal - ((_mNGridCols + 1) * _mGridLineSize)) / _mNGridCols);
            }
            else
            {
                // Widths of 30 or less use a fixed 30-unit cell, giving a canvas of 17*30 + 18 =
                // 528 by 13*30 + 14 = 404.
                this._mCellSize = 30;
            }

            // Each dimension is the cells plus one more grid line than cells. For a width of 400,
            // this gives 17*22 + 18 = 392 wide and 13*22 + 14 = 300 high, so truncation can leave
            // the canvas slightly narrower than asked.
            this._canvasMain.Width = (double)(this._mNGridCols * _mCellSize + (_mNGridCols + 1) * _mGridLineSize);
            this._canvasMain.Height = (double)(this._mNGridRows * _mCellSize + (_mNGridRows + 1) * _mGridLineSize);
            this._canvasMain.Background = this.WindowLayerBackground;
            this._canvasMain.SnapsToDevicePixels = true;
        }

        /// <summary>
        /// Method that draws the content
        /// </summary>
        protected virtual void Initialize()
        {

        }

        /// <summary>
        /// access the underlying grid itself
        /// </summary>
        public Canvas Pattern
        {
            // Returns the same Canvas instance every time. The caller places it in the visual
            // tree.
            get { return this._canvasMain; }
        }

        /// <summary>
        /// Returns the width from the grid background
        /// </summary>
        public double Width
        {
            get { return this._canvasMain.Width; }
        }

        /// <summary>
        /// Exposes the background grid height
        /// </summary>
        public double Height
        {
            get { return this._canvasMain.Height; }
        }
    }
}
