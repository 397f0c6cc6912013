/*
 * What a drag started from an element marked DragDrop.IsDragSource carries: the item under the
 * mouse (the data handed to the drop), the collection it belongs to and the element it left from.
 */
namespace Lanterex.Windows.Controls.DragDrop
{
    using System.Collections;
    using System.Windows;

    public class DragInfo
    {
        public DragInfo(object sourceItem, IEnumerable sourceCollection, UIElement visualSource, Point dragStartPosition)
        {
            SourceItem = sourceItem;
            SourceCollection = sourceCollection;
            VisualSource = visualSource;
            DragStartPosition = dragStartPosition;
        }

        public object SourceItem { get; private set; }

        public IEnumerable SourceCollection { get; private set; }

        public UIElement VisualSource { get; private set; }

        public Point DragStartPosition { get; private set; }
    }
}
