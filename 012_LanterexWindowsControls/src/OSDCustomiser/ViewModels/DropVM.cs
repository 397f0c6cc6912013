using Lanterex.Windows.Controls.DragDrop;
using System;
using System.Linq;

namespace Lanterex.Windows.Controls.OSDCustomiser.ViewModels
{
    /// <summary>
    /// DropVM is a view model. It handles the drag drop mechanism for the icon listview.
    /// Drag drop handling is not as simple as in traditional WPF.  Because of this, I've
    /// created a separate ViewModel (as opposed to putting this code in the code behind.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DropVM<T> : IDropTarget
    {
        private bool isSelfDrag; 

        public bool IsSelfDrag { get => isSelfDrag; private set => isSelfDrag = value; }



        public event DroppedDelegate Dropped;

        public event EventHandler OnDragOver;
        public event EventHandler OnDragLeave; 

        public void DragEnter(DropInfo dropinfo)
        {
            //atm do nothing...
        }

        /// <summary>
        /// Follows the IDropTarget Interface.  Dragleave handles the leaving of an object as it is being
        /// dragged..
        /// </summary>
        /// <param name="dropInfo"></param>
        public void DragLeave(DropInfo dropInfo)
        {
            try
            {
                if (dropInfo?.DragInfo?.SourceItem is IconVMBase)
                {
                    OnDragLeave?.Invoke(this, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the IDropTarget Interface.  This executes every time the item being dragged and dropped
        /// makes contact with another item.  
        /// </summary>
        /// <param name="dropInfo"></param>
        public void DragOver(DropInfo dropInfo)
        {
            try
            {
                if (dropInfo?.TargetCollection != null)
                {
                    if (dropInfo.DragInfo?.SourceCollection != null)
                    {

                        //there are different situations where objects can be dropped.
                        //  Situation 1.  self drag (which it would know if target collection was equal to the drag source collection)
                        //  Situation 2.  Drag from Source (which includes an IconVMBase drag item)
                        IsSelfDrag = dropInfo.TargetCollection.Equals(dropInfo.DragInfo.SourceCollection);  //This is situation 1 detection.

                       

                        if ((dropInfo.DragInfo.SourceItem != null) && (dropInfo.TargetItem != null))
                        {
                            #region Determine IF the drag situation is allowed...
                            bool allowedDrag = false;  //by default, we say that this behaviour isn't allowed or is causing a scenario to happen.

                            //so here we test to see if this is a situation 2 drop.
                            //so here we detect the target being dragged over is the right class
                            if ((dropInfo.DragInfo.SourceItem as IconVMBase != null) &&
                                (dropInfo.TargetItem as CustomIconVM != null))
                            {
                                //here we detect the class type of source and target....
                                if (!((IconVMBase)dropInfo.DragInfo.SourceItem).IsEmpty)
                                {
                                    //if our source item is an empty icon (a template icon) then we don't want to
                                    //allow this behaviour.  (Technically, we want to prevent dragging from the Source
                                    //in the event that the item being dragged is an empty item...)
                                    allowedDrag = true;

                                }
                               
                            }
                            else if (dropInfo.DragInfo.SourceItem as CustomIconVM != null)
                            {
                                    //we are dragging a collection item.
                                if(!((CustomIconVM)dropInfo.DragInfo.SourceItem).IsEmpty)
                                {
                                    //as long as the item that is being dragged is not empty, and we are simply
                                    //reordering the collection.....we're okay.
                                    allowedDrag = true;
                                }
                            }
                            #endregion


                            if(allowedDrag)
                            {

                                #region This handles the adorner and other dropping behaviours for the item in the collection.
                                //this is the code that dictates how and when the adorner for the item is
                                //displayed.
                                dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                                dropInfo.Effects = System.Windows.DragDropEffects.Move;
                                OnDragOver?.Invoke(this, null);
                                #endregion
                            }


                        }

                    }
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("DragOver failed: " + ex);
            }

        }

        /// <summary>
        /// Follows the IDropTarget Interface.  Drop handles what to do when the drag'n'drop operation
        /// concludes and the item winds up in its new position.
        /// </summary>
        /// <param name="dropInfo"></param>
        public void Drop(DropInfo dropInfo)
        {
            try
            {
                if (dropInfo?.TargetItem != null)
                {
                    if (dropInfo.DragInfo?.SourceItem != null)
                    {
                        if (Dropped != null)
                        {
                            IconVMBase iconSource = dropInfo.DragInfo.SourceItem as IconVMBase;
                            var targetItem = dropInfo.TargetItem as CustomIconVM;

                            if (targetItem != null)
                            {
                                //call the dropped delegate, which can be further utilized as needed.
                                Dropped(targetItem.Index, iconSource);
                            }
                            else
                            {
                                //if this object is null, it indicates the target is no longer a custom icon (ie. we've dropped outside
                                //the custom icon's scope.
                                Dropped(0, iconSource);
                            }


                        }
                    }

                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Drop failed: " + ex);
            }


        }

        public delegate void DroppedDelegate(int insertIndex, IconVMBase iconSource);
    }
}
