/*
 * Computes grid geometry for cells laid out in rows and columns: the rectangle of one cell from
 * its index, cell size and gap, the bounding box of a whole grid, and a uniform scale that fits
 * content into an available area. The grid overload builds each cell rectangle through the
 * single-cell overload and merges them with the static union helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lanterex.Windows.Controls.QuantumCanvas.Interfaces;

namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    internal class CanvasCalculator: ICanvasCalculator
    {
        public Rect CalculateBounds(Size size, LogicalLayout location, Mullion mullion)
        {
            // Each index step advances one cell plus one gap: width 100, horizontal gap 10 and
            // column 2 give left 220.
            double left = location.Column * (size.Width + mullion.Horizontal);
            double top = location.Row * (size.Height + mullion.Vertical);
            return new Rect(new Point(left, top), size);
        }
        public Rect CalculateBounds(Size sizePerRect, Mullion mullion, int rows, int columns)
        {
            int count =  rows * columns;
            List<Rect> rects = new List<Rect>();
            for (int i = 0; i < count; i++)
            {
                // Row-major order: with 3 columns, index 4 is row 1, column 1.
                int col = i % columns;
                int row = i / columns;
                rects.Add(CalculateBounds(sizePerRect,new LogicalLayout(row,col), mullion));
            }
            return CalculateBound(rects);
        }

        // This would be a case of zero rects somehow, so we'll just protect against this...
        public static Rect CalculateBound(IEnumerable<Rect> rects)
        {
            // An empty sequence gives a zero-sized rect at the origin.
            if(rects.ToList().Count == 0)
            {
                return new Rect(0, 0, 0, 0);
            }

            var currentRect = rects.FirstOrDefault();
            foreach(var r in rects)
            {
                // Rect is a struct, so Union grows the local copy; the first element is also
                // unioned with itself, which changes nothing.
                currentRect.Union(r);
            }
            return currentRect;
        }

        public double BestFitScale(Size desiredSize, Size availableSize)
        {
            // A non-positive available dimension returns 0 instead of dividing by it.
            if (availableSize.Width <= 0)
            {
                return 0;
            }
            if (availableSize.Height <= 0)
            {
                return 0;
            }
            double estimatedHScale = Math.Round(desiredSize.Width / (float)availableSize.Width, 2);
            double estimatedVScale = Math.Round(desiredSize.Height / (float)availableSize.Height, 2);
            // Tiny content can round both ratios to 0, so the unrounded ratios are used instead.
            if (estimatedHScale == 0 && estimatedVScale == 0)
            {
                estimatedHScale = desiredSize.Width / availableSize.Width;
                estimatedVScale = desiredSize.Height / availableSize.Height;
            }
            double wContentScale;
            // The larger ratio belongs to the tighter dimension, so its inverse fits both: desired
            // 400x300 in 200x200 gives 2.0 and 1.5, so the scale is 0.5.
            if (estimatedHScale > estimatedVScale)
            {
                wContentScale = 1 / estimatedHScale;
            }
            else
            {
                wContentScale = 1 / estimatedVScale;
            }
            return Math.Abs(wContentScale);
        }
    }
}
