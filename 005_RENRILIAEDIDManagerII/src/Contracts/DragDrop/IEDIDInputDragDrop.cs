/*
 * Contract for objects that expose a get-and-set InputDragDrop property.
 */
using RENRILIA.EDIDManager.II.Drag_Drop;

namespace RENRILIA.EDIDManager.II.Contracts.DragDrop
{
    public interface IEDIDInputDragDrop
    {
        InputDragDrop InputDragDrop { get; set; }
    }
}
