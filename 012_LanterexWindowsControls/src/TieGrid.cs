/*
 * An abstract WPF Grid base that carries a selection flag and a drag-enable flag as dependency
 * properties and raises its own PropertyChanged event for derived classes. A preview left-button
 * handler hooked in the constructor starts a drag operation that carries the grid under the
 * "source" key, but only if dragging is enabled when the button is pressed. The static GetRoot
 * climbs upward from any element until it reaches a Window, UserControl or ScrollViewer or runs
 * out of parents. It then returns that container's content Panel or throws.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;
using Lanterex.Windows.Resources;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Control representing a Grid used for tie buttons.
    /// </summary>
    public abstract class TieGrid : Grid
    {
        #region Enums

        /// <summary>
        /// An enum object of ways that devices can be connected to each other. 
        /// </summary>
        public enum ConnectionModeOption
        {
            /// <summary>
            /// Option for the Interface devices which means AV
            /// </summary>
            AV,
            /// <summary>
            /// Option for the Interface devices which means Video.
            /// </summary>
            Video,
            /// <summary>
            /// Option for the Interface devices which means Audio.
            /// </summary>
            Audio
        }

        #endregion

        #region NotifyPropertyChanged 

        /// <summary>
        /// Raised only through NotifyPropertyChanged, which derived classes call with the name of
        /// the property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            // With no subscribers the event field is null, so raising is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        /// <summary>
        /// Defaults to false; AffectsRender makes WPF redraw the grid whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
       DependencyProperty.Register("IsSelected", typeof(bool),
         typeof(TieGrid), new FrameworkPropertyMetadata(
           false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Is this grid selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Also defaults to false, so a new grid cannot be dragged until this is set to true.
        /// </summary>
        public static readonly DependencyProperty IsDragAndDropEnabledProperty =
       DependencyProperty.Register("IsDragAndDropEnabled", typeof(bool),
         typeof(TieGrid), new FrameworkPropertyMetadata(
           false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Is drag and drop enabled.
        /// </summary>
        /// 
        public bool IsDragAndDropEnabled
        {
            get { return (bool)GetValue(IsDragAndDropEnabledProperty); }
            set { SetValue(IsDragAndDropEnabledProperty, value); }
        }

        /// <summary>
        /// Creates an instance of TieGrid.
        /// </summary>
        public TieGrid()
        {
            // The preview (tunneling) event reaches the grid before child tie buttons handle the
            // ordinary bubbling MouseLeftButtonDown.
            this.PreviewMouseLeftButtonDown += TieGrid_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// When the left mouse button is pushed on the grid this method is called to move the grid if drag and drop is enabled.
        /// </summary>
        /// <param name="sender"> The object that called this method.</param>
        /// <param name="e"> The event arguments.</param>
        private void TieGrid_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // The flag is read at the moment of the press, so changing it only affects later
            // presses.
            if (IsDragAndDropEnabled)
            {
                // Start the drag-and-drop operation with this TieGrid as the data.
                DataObject data = new DataObject( "source", sender as TieGrid);
                // DoDragDrop does not return until the drop completes or is cancelled. Only the
                // Link effect is offered, so a target must accept Link for the drop to be allowed;
                // it can read the grid back with GetData("source").
                System.Windows.DragDrop.DoDragDrop(sender as TieGrid, data, DragDropEffects.Link);
            }
        }

        /// <summary>
        /// Finds the source of the drag and drop operation.
        /// </summary>
        /// <param name="Name"> The name of the object that initiated the event.</param>
        /// <returns> The source calling the drag event </returns>
        private TieGrid FindSource( string Name )
        {
            // Get the root node and go find the name of the item that triggered the drag event.
            Panel root = GetRoot(this);

            return null;
        }

        /// <summary>
        /// Recursive method to find the highest panel in the visual tree.
        /// </summary>
        /// <param name="child"> The FrameworkElement to check for its parent.</param>
        /// <returns> The highest Panel object in the visual tree that is not a Window</returns>
        protected static Panel GetRoot(FrameworkElement child)
        {
            // The logical parent is tried first. Elements created by a control template have none,
            // so the templated parent is tried next and the visual parent last.
            FrameworkElement elementToTest = child.Parent as FrameworkElement;
                             if (elementToTest == null)
            {
                elementToTest = child.TemplatedParent as FrameworkElement;
            }
            if (elementToTest == null)
            {
                elementToTest = (VisualTreeHelper.GetParent(child) as FrameworkElement);
            }

    // Check that the current element is not a window and it doesn't have a parent or template parent
            if( elementToTest == null || child is Window || child is UserControl || child is ScrollViewer )
            {
                // this is an attempt to handle the strange possibility that the winwodw has a user control as its content and the user control
                // has content that is a panel
                if (child is UserControl )
                {
                    // Reached when the walk stops, either because no parent was found or because
                    // child is one of the three container types, which end the walk even if they
                    // have parents. Any content that is a Panel, including classes derived from
                    // Grid or another standard panel, is returned directly.
                    if (((UserControl)child).Content is Panel)
                    {
                        return ((UserControl)child).Content as Panel;
                    }
                    else if (((UserControl)child).Content.GetType().BaseType == typeof(UserControl))
                    {
                        // Only one level of nesting is unwrapped: the inner UserControl's content
                        // is returned as a Panel, or null when it is not one.
                        return (((UserControl)child).Content as UserControl).Content as Panel;
                    }
                    else
                    {
                        // Thrown for any other content type, with the content's base type named in
                        // the message.
                        throw new Exception("The root content element is an unexpected type. It should be a Panel instead of a " + ((UserControl)child).Content.GetType().BaseType.ToString() + ".");
                    }
                }
                else if (child is Window)
                {
                    // Example: a TieGrid in a Window's root Grid climbs to that Grid, then to the
                    // Window, and this branch returns the root Grid.
                    if (((Window)child).Content is Panel)
                    {
                        return ((Window)child).Content as Panel;
                    }
                    else if (((Window)child).Content.GetType().BaseType == typeof(UserControl))
                    {
                        return (((Window)child).Content as UserControl).Content as Panel;
                    }
                    else
                    {
                        throw new Exception("The root content element is an unexpected type. It should be a Panel instead of a " + ((Window)child).Content.GetType().BaseType.ToString() + ".");
                    }
                }
                else if( child is ScrollViewer )
                {
                    // A ScrollViewer whose content is a Panel ends the walk there. Otherwise the
                    // walk continues from the ScrollViewer's own parent.
                    Panel rootView = ((ScrollViewer)child).Content as Panel;
                    if( rootView == null )
                    {
                        return GetRoot( elementToTest );
                    }
                    else
                    {
                        return rootView;
                    }
                }
                else
                {
                    // Reached when an element with no parent is not a Window, UserControl or
                    // ScrollViewer, for example a grid not yet placed in a tree.
                    throw new Exception("The root element is an unexpected type. It should be a Window instead of a" + child.GetType().ToString() + ".");
                }

            }
            else
            {
                // Each call climbs one level, so recursion depth grows with the height of the tree
                // above the starting element.
                return GetRoot( elementToTest );
            }
        }
    }
}
