/*
 * What a drag started from an element marked DragDrop.IsDragSource carries: the item under the
 * mouse, the collection it belongs to, the element it left from and the data handed to the drop.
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
            Data = sourceItem;
            Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
        }

        public object SourceItem { get; private set; }

        public IEnumerable SourceCollection { get; private set; }

        public UIElement VisualSource { get; private set; }

        public Point DragStartPosition { get; private set; }

        public object Data { get; set; }

        /// <summary>The effects the source allows.</summary>
        public DragDropEffects Effects { get; set; }
    }
}
