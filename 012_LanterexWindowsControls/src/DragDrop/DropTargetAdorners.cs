/*
 * The adorners a drop target can ask for through DropInfo.DropTargetAdorner, and the highlight
 * adorner: a rounded frame drawn over the item the data would be dropped on.
 */
namespace Lanterex.Windows.Controls.DragDrop
{
    using System;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    public static class DropTargetAdorners
    {
        public static Type Highlight
        {
            get { return typeof(DropTargetHighlightAdorner); }
        }
    }

    public class DropTargetHighlightAdorner : Adorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var rect = new Rect(AdornedElement.RenderSize);
            rect.Inflate(-1, -1);
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            drawingContext.DrawRoundedRectangle(null, pen, rect, 2, 2);
        }
    }
}
