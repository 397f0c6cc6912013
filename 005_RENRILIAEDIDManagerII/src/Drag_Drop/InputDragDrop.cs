using System;
using System.Linq;
using System.Windows;
using Lanterex.Windows.Controls.DragDrop;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;

namespace RENRILIA.EDIDManager.II.Drag_Drop
{
    /// <summary>
    /// Drop target handler that is used to drop
    /// drag items onto inputs
    /// </summary>
    public class InputDragDrop : IDropTarget
    {
        public event EventHandler EDIDDropped;

        #region Interface Implements: IDropTarget

        /// <summary>
        /// Invoked when the mouse enters the item.  This occurs
        /// when the mouse enters an item as well as its children.
        /// </summary>
        /// <param name="dropinfo"></param>
        void IDropTarget.DragEnter(DropInfo dropinfo)
        {
        }

        /// <summary>
        /// Invoked when the mouse leaves the item.  This occurs
        /// when the mouse leaves an item as well as its children.
        /// </summary>
        /// <param name="dropinfo"></param>
        void IDropTarget.DragLeave(DropInfo dropinfo)
        {
        }

        /// <summary>
        /// Invoked during MouseMove events that occur while an item is being dragged.
        /// </summary>
        /// <param name="dropinfo"></param>
        void IDropTarget.DragOver(DropInfo dropinfo)
        {
            try
            {
                if (!(dropinfo?.TargetItem is IEDIDInputVM targetVM) ||
                    !(dropinfo.DragInfo.SourceItem is IEDIDVM) &&
                    !(dropinfo.DragInfo.SourceItem is IEDIDOutputVM))
                {
                    return;
                }

                var inputVM = (IEDIDInputVM)dropinfo.TargetItem;
                if (inputVM?.EDIDContent?.Flags?.IsEnabled != true)
                {
                    return;
                }

                // Change Drag Icon, and set drop effect
                dropinfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                dropinfo.Effects = DragDropEffects.Move;
            }
            catch (Exception)
            {
                // Prevents exception thrown from setting the mouse cursor in wrong method
            }
        }

        #endregion Interface Implements: IDropTarget

        /// <summary>
        /// Invoked when a drop occurs on a drop target.
        /// </summary>
        /// <param name="dropInfo"></param>
        void IDropTarget.Drop(DropInfo dropInfo)
        {
            try
            {
                if (dropInfo?.TargetItem is IEDIDInputVM)
                {
                    if (dropInfo.DragInfo.SourceItem is IEDIDVM || dropInfo.DragInfo.SourceItem is IEDIDOutputVM)
                    {
                        EDIDDropped?.Invoke(dropInfo, new EventArgs());
                    }

                }
            }
            catch (Exception)
            {
                // Prevents exception thrown from setting the mouse cursor in wrong method
            }
        }
    }
}
