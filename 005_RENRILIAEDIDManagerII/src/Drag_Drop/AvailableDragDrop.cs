using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lanterex.Windows.Controls.DragDrop;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;

namespace RENRILIA.EDIDManager.II.Drag_Drop
{
    /// <summary>
    /// Drop target handler that is used to add
    /// drag items to the Available collection
    /// </summary>
    public class AvailableDragDrop : IDropTarget
    {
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
                // Ignores DragDrops on itself
                if (!(dropinfo.TargetCollection is IEnumerable<IEDIDVM> collection) ||
                    collection.Equals(dropinfo.DragInfo.SourceCollection))
                {
                    return;
                }

                // Verifies correct object type
                if (!(dropinfo.DragInfo.SourceItem is IEDIDFileVM) &&
                    !(dropinfo.DragInfo.SourceItem is IEDIDOutputVM) ||
                    !(dropinfo.TargetCollection is IOrderedEnumerable<IEDIDVM>))
                {
                    return;
                }

                // Change Drag Icon, and set drop effect
                dropinfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                dropinfo.Effects = DragDropEffects.Copy;
            }
            catch (Exception)
            {
                // Prevents exception thrown from setting the mouse cursor in wrong method
            }
        }

        #endregion Interface Implements: IDropTarget

        public event EventHandler AddtoAvailable;

        /// <summary>
        /// Invoked when a drop occurs on a drop target.
        /// </summary>
        /// <param name="dropInfo"></param>
        void IDropTarget.Drop(DropInfo dropInfo)
        {
            try
            {
                if (dropInfo?.Data == null)
                {
                    return;
                }
                var edidOutput = dropInfo.DragInfo.SourceItem as IEDIDOutputVM;
                var edidToAdd = dropInfo.DragInfo.SourceItem as IEDIDFileVM;
                var targetCollection = dropInfo.TargetCollection;
                var sourceCollection = dropInfo.DragInfo.SourceCollection;
                var edidAddable = edidToAdd != null && !edidToAdd.IsNull;
                var edidOutputAddable = edidOutput != null;

                if ((edidAddable || edidOutputAddable) && !targetCollection.Equals(sourceCollection))
                {
                    AddtoAvailable?.Invoke(dropInfo, new EventArgs());
                }
            }
            catch (Exception)
            {
                // Prevents exception thrown from setting the mouse cursor in wrong method
            }
        }
    }
}
