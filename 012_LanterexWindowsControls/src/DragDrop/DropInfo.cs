/*
 * What an IDropTarget is told about a drag over its element: the dragged data and, for a drag from
 * this program, its DragInfo; the item and collection under the mouse; and what the target answers,
 * the effects it allows and the adorner type that marks the target.
 */
namespace Lanterex.Windows.Controls.DragDrop
{
    using System;
    using System.Collections;
    using System.Windows;

    public class DropInfo
    {
        public DropInfo(object data, DragInfo dragInfo, UIElement visualTargetItem,
            object targetItem, IEnumerable targetCollection)
        {
            Data = data;
            DragInfo = dragInfo;
            VisualTargetItem = visualTargetItem;
            TargetItem = targetItem;
            TargetCollection = targetCollection;
        }

        public object Data { get; private set; }

        /// <summary>The drag's source; null when the data comes from another program.</summary>
        public DragInfo DragInfo { get; private set; }

        /// <summary>The element that shows the target item (an item container, or the target itself).</summary>
        public UIElement VisualTargetItem { get; private set; }

        public object TargetItem { get; private set; }

        public IEnumerable TargetCollection { get; private set; }

        public DragDropEffects Effects { get; set; }

        /// <summary>A DropTargetAdorner type (see DropTargetAdorners) shown over the target item, or null.</summary>
        public Type DropTargetAdorner { get; set; }
    }
}
