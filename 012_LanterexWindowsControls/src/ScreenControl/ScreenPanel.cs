/*
 * Lays out children on a uniform grid of Rows by Columns cells with gaps between them, whose
 * widths are multiplied by Scaler, and places each child by its attached Row and Col values.
 * MeasureOverride and ArrangeOverride both get the per-child rectangles from ArrangeHelper, which
 * caches them by panel size. The CLR setters clear that cache when a grid setting changes, and
 * each arrange with a non-empty grid clears it as well. Every layout property is flagged to
 * trigger measure or arrange, so a change re-runs this path.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.ScreenControl
{
    public class ScreenPanel : Panel
    {
        public static readonly DependencyProperty HorizontalMullionProperty = DependencyProperty.Register("HorizontalMullion",
            typeof (double),
            typeof (ScreenPanel),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty VerticalMullionProperty = DependencyProperty.Register("VerticalMullion",
            typeof (double),
            typeof (ScreenPanel),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns",
            typeof (int),
            typeof (ScreenPanel), new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows",
            typeof (int),
            typeof (ScreenPanel), new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty ScalerProperty = DependencyProperty.Register("Scaler",
            typeof (double),
            typeof (ScreenPanel),
            new FrameworkPropertyMetadata(1.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// These attached cell coordinates count from zero and affect only arrange. They are not
        /// clamped, so a Col at or above Columns places the child past the right edge of the grid.
        /// </summary>
        public static readonly DependencyProperty ColProperty = DependencyProperty.RegisterAttached("Col",
            typeof (int),
            typeof (ScreenPanel),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row",
            typeof (int),
            typeof (ScreenPanel),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Maps each size passed to layout to the cell rectangles, kept in child order; null means
        /// the next call rebuilds the cache.
        /// </summary>
        private Dictionary<Size, List<Rect>> _arrangeHelperCache;
        public double HorizontalMullion
        {
            get { return (double) GetValue(HorizontalMullionProperty); }
            set
            {
                // Assigning an equal value returns early, so the cache survives assignments that
                // change nothing.
                if (HorizontalMullion == value) return;
                _arrangeHelperCache = null;
                SetValue(HorizontalMullionProperty, value);
            }
        }

        public double VerticalMullion
        {
            get { return (double) GetValue(VerticalMullionProperty); }
            set
            {
                if (VerticalMullion == value) return;
                _arrangeHelperCache = null;
                SetValue(VerticalMullionProperty, value);
            }
        }

        public int Columns
        {
            get { return (int) GetValue(ColumnsProperty); }
            set
            {
                if (Columns == value) return;
                _arrangeHelperCache = null;
                SetValue(ColumnsProperty, value);
            }
        }

        public int Rows
        {
            get { return (int) GetValue(RowsProperty); }
            set
            {
                if (Rows == value) return;
                _arrangeHelperCache = null;
                SetValue(RowsProperty, value);
            }
        }

        public double Scaler
        {
            get { return (double) GetValue(ScalerProperty); }
            set
            {
                if (Scaler == value) return;
                _arrangeHelperCache = null;
                SetValue(ScalerProperty, value);
            }
        }

        public static void SetCol(UIElement element, int value)
        {
            element.SetValue(ColProperty, value);
        }

        public static int GetCol(UIElement element)
        {
            return (int) element.GetValue(ColProperty);
        }

        public static void SetRow(UIElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        public static int GetRow(UIElement element)
        {
            return (int) element.GetValue(RowProperty);
        }

        /// <summary>
        /// With no grid, no child is measured. Under unbounded space the panel asks for no size;
        /// otherwise it asks for the whole space.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Rows == 0 || Columns == 0)
                return double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height) ? new Size() : availableSize;
            var sizes = ArrangeHelper(availableSize, InternalChildren);
            // Each child is measured with its cell size only. Index i matches InternalChildren
            // because ArrangeHelper builds its list in child order.
            for (var i = 0; i < sizes.Count; i++)
            {
                InternalChildren[i].Measure(sizes[i].Size);
            }
            if (availableSize.Width == double.PositiveInfinity || availableSize.Height == double.PositiveInfinity)
                return Size.Empty;
            return availableSize;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Rows == 0 || Columns == 0) return finalSize;
            // Clearing the cache here makes every arrange recompute, so changes to a child's Row
            // or Col, which never pass through the setters, are still applied.
            _arrangeHelperCache = null;
            var sizes = ArrangeHelper(finalSize, InternalChildren);
            for (var i = 0; i < sizes.Count; i++)
            {
                var child = InternalChildren[i];
                var sz = sizes[i];
                child.Arrange(sz);
            }
            return finalSize;
        }

        private List<Rect> ArrangeHelper(Size finalSize,UIElementCollection children)
        {
            if (_arrangeHelperCache == null)
            {
                _arrangeHelperCache = new Dictionary<Size, List<Rect>>();
            }
            // A cached list is reused only when its count matches the current children. A change
            // in child count forces a rebuild, while a change that keeps the count reuses the list
            // until the next arrange clears it.
            if (_arrangeHelperCache.ContainsKey(finalSize) && _arrangeHelperCache[finalSize].Count == children.Count)
            {
                return _arrangeHelperCache[finalSize];
            }

            var resultions = new List<Rect>();

            // The scaled VerticalMullion becomes the gap between rows, and the scaled
            // HorizontalMullion becomes the gap between columns.
            var actualHorizontalMullion = VerticalMullion*Scaler;
            var actualVerticalMullion = HorizontalMullion*Scaler;

            // The cells in a column share the height left after Rows - 1 gaps, and a negative
            // result is clamped to 0. Example: height 100, Rows 2 and a row gap of 2 give (100 -
            // 2) / 2 = 49 per cell and a row pitch of 51.
            var actualChildHeight = (finalSize.Height - actualHorizontalMullion*(Rows - 1))/Rows;
            actualChildHeight = actualChildHeight < 0 ? 0 : actualChildHeight;
            var eachRowHeight = actualHorizontalMullion + actualChildHeight;

            // Width works the same way: width 200, Columns 4 and a column gap of 4 give (200 - 12)
            // / 4 = 47 per cell and a column pitch of 51.
            var actualChildWidth = (finalSize.Width - actualVerticalMullion*(Columns - 1))/Columns;
            actualChildWidth = actualChildWidth < 0 ? 0 : actualChildWidth;
            var eachColWidth = actualVerticalMullion + actualChildWidth;

            var pos = new Point();
            var gridSize=new Size(actualChildWidth,actualChildHeight);
            // Every child gets the same cell size and only its origin differs. With the pitches
            // above, Row 1 and Col 2 give origin (102, 51) and size 47 by 49.
            foreach (UIElement child in children)
            {
            
                var row = (int) child.GetValue(RowProperty);
                var col = (int) child.GetValue(ColProperty);
                pos.X = eachColWidth*col;
                pos.Y = eachRowHeight*row;
                resultions.Add(new Rect(pos,gridSize ));
            }
            // The list is stored under this size, so a later measure at the same size can reuse
            // it.
            _arrangeHelperCache[finalSize] = resultions;
            return resultions;
        }
    }
}
