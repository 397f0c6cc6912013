/*
 * What a view model implements to take part in drops on an element marked DragDrop.IsDropTarget:
 * the element hands it a DropInfo at each stage, and in DragOver it sets Effects (and, to show one,
 * DropTargetAdorner) to accept the data.
 */
namespace Lanterex.Windows.Controls.DragDrop
{
    public interface IDropTarget
    {
        void DragEnter(DropInfo dropInfo);

        void DragLeave(DropInfo dropInfo);

        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);
    }
}
