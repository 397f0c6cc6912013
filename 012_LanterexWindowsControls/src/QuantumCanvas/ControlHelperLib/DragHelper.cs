/*
 * Left-button drag tracking for a CanvasConfigurator: a press on a target accepted by the
 * validator records the press point in its window panel and the target's DataContext. Moves with
 * the button held report a start at the press point once the pointer passes a 2-unit tolerance,
 * then a delta carrying the offset from the press point. Releasing the button, or moving with it
 * already up, completes a started drag; Escape during a drag cancels it. Unlike the other drag
 * helper, nothing fires unless a press was captured, and all positions come from the window panel.
 */
using Lanterex.Windows.Controls.CanvasControl;
using Lanterex.Windows.Controls.QuantumCanvas.EventArguments;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    public class DragHelper<AssociatedObj> where AssociatedObj : FrameworkElement
    {
        private readonly AssociatedObj _frameworkElement;
        /// <summary>
        /// Null when no valid press is pending; the move and Escape handlers and completion all
        /// check it.
        /// </summary>
        private MouseCapture _mouseCapture;
        private object _dataObject;
        /// <summary>
        /// Set once the start callback has fired for the current press; completion and cancel
        /// require it.
        /// </summary>
        private bool _dragStarted;

        /// <summary>
        /// Plain delegate properties, so assigning with = replaces any earlier handler.
        /// </summary>
        public EventHandler<CanvasDragEventArgs> CanvasDragDelta { get; set; }

        public EventHandler<CanvasDragStartEventArgs> CanvasDragStarted { get; set; }

        public EventHandler<CanvasDragEndEventArgs> CanvasDragComplete { get; set; }

        public EventHandler<CanvasDragEndEventArgs> CanvasDragCancelled { get; set; }

        private Func<FrameworkElement, bool, FrameworkElement> ValidateTarget { get; set; }

        /// <summary>
        /// Hooks only left-button, move and key events; call OnDetachDragHelper to remove them.
        /// </summary>
        public DragHelper(AssociatedObj frameworkElement, Func<FrameworkElement, bool, FrameworkElement> validateTarget)
        {
            _frameworkElement = frameworkElement;
            _frameworkElement.MouseMove += ElementMouseMove;
            _frameworkElement.KeyDown += _frameworkElement_KeyDown;
            _frameworkElement.PreviewMouseLeftButtonDown += ElementPreviewMouseLeftButtonDown;
            _frameworkElement.PreviewMouseLeftButtonUp += ElementPreviewMouseLeftButtonUp;
            _dragStarted = false;
            ValidateTarget = validateTarget;
        }

        public void OnDetachDragHelper()
        {
            _frameworkElement.MouseMove -= ElementMouseMove;
            _frameworkElement.KeyDown -= _frameworkElement_KeyDown;
            _frameworkElement.PreviewMouseLeftButtonDown -= ElementPreviewMouseLeftButtonDown;
            _frameworkElement.PreviewMouseLeftButtonUp -= ElementPreviewMouseLeftButtonUp;
            ValidateTarget = null;
        }

        public void OnCanvasDragDelta(CanvasDragEventArgs e)
        {
            if (CanvasDragDelta != null)
            {
                CanvasDragDelta(_frameworkElement, e);
            }
        }
        public void OnDragStarted(CanvasDragStartEventArgs e)
        {
            if (CanvasDragStarted != null)
            {
                CanvasDragStarted(_frameworkElement, e);
            }
        }

        public void OnDragComplete(CanvasDragEndEventArgs e)
        {
            if (CanvasDragComplete != null)
            {
                CanvasDragComplete(_frameworkElement, e);
            }
        }

        public void OnDragCancelled(CanvasDragEndEventArgs e)
        {
            if (CanvasDragCancelled != null)
            {
                CanvasDragCancelled(_frameworkElement, e);
            }
        }

        #region Mouse Events

        private void ElementPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseLeftButtonUp();
        }

        private void MouseLeftButtonUp()
        {
            // Completion reports the last location seen by a move, not the release point; a press
            // that never passed the tolerance resets silently.
            if (_dragStarted && _mouseCapture!=null)
            {
                OnDragComplete(new CanvasDragEndEventArgs(_dataObject, _mouseCapture.CurrentLocation));
            }
            _mouseCapture = null;
            _dragStarted = false;
            _dataObject = null;
        }


        private void ElementPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so a press on a rejected target, or outside a CanvasConfigurator,
            // cannot reuse an earlier capture.
            _mouseCapture = null;
            FrameworkElement origin = e.OriginalSource as FrameworkElement;

            // Ctrl key state is passed on to the target validation
            bool isControlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) ||
                                    Keyboard.IsKeyDown(Key.RightCtrl);

            FrameworkElement item = ValidateTarget(origin, isControlPressed);
            if(item == null)
            {
                return;
            }
            // Set before the sender check, so it can remain set without a capture until the next
            // release clears it.
            _dataObject = item.DataContext;

            // Get actual DragHelper Sender
            CanvasConfigurator canvasConfigurator = sender as CanvasConfigurator;

            if (canvasConfigurator == null)
            {
                return;
            }

            // The press point is taken relative to the window panel, the same reference the moves
            // use.
            _mouseCapture = new MouseCapture(e.GetPosition(canvasConfigurator.WindowPanel));

            // Take care for selected items
            ItemsControl associatedItemsControl = _frameworkElement as ItemsControl;
            ListBoxItem listBoxItem = null;

            if (associatedItemsControl != null)
            {
                listBoxItem = associatedItemsControl.ContainerFromElement((Visual)e.OriginalSource) as ListBoxItem;
            }

            // A press on an already selected item is marked handled so the ListBox does not
            // process the click and the selection stays as it is.
            if (listBoxItem != null && listBoxItem.IsSelected)
            {
                e.Handled = true;
            }
        }

        #endregion

        #region Keyboard Events
        private void _frameworkElement_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }
            // Escape before a drag starts is left unhandled, so other handlers still receive it.
            if (!_dragStarted)
            {
                return;
            }
            if (_mouseCapture == null)
            {
                return;
            }

            // Cancel reports the last location seen by a move.
            OnDragCancelled(new CanvasDragEndEventArgs(_dataObject, _mouseCapture.CurrentLocation));
            _mouseCapture = null;
            _dragStarted = false;
            _dataObject = null;
            e.Handled = true;
        }
        #endregion

        #region Selection/Rubberband Logic

        private void ElementMouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseCapture == null)
            {
                return;
            }
            // A move with the left button already up is treated as the release and completes a
            // started drag.
            if (_mouseCapture!= null && e.LeftButton != MouseButtonState.Pressed)
            {
                MouseLeftButtonUp();
                return;
            }

            CanvasConfigurator canvasConfigurator = sender as CanvasConfigurator;
            if (canvasConfigurator == null)
            {
                return;
            }

            // Offset from the press point, e.g. a press at (10,10) and a move to (14,13) give
            // (4,3).
            Point shift = _mouseCapture.GetShiftFromOriginal(e.GetPosition(canvasConfigurator.WindowPanel));

            // Moves within the tolerance neither start the drag nor raise deltas.
            if (!_mouseCapture.HasMoved)
            {
                return;
            }
            if (!_dragStarted)
            {
                // Start reports the press point, not the current position, and always the left
                // button.
                OnDragStarted(new CanvasDragStartEventArgs(_dataObject,
                                                          _mouseCapture.OriginalLocation,
                                                          MouseButton.Left));
                _dragStarted = true;
            }

            // The delta is the total offset from the press point, not the change since the last
            // move: from a press at (10,10), moves to (15,10) then (20,10) give (5,0) then (10,0).
            var dragEventArgs = new CanvasDragEventArgs(shift,
                                                  _dataObject,
                                                  _mouseCapture.CurrentLocation);

            OnCanvasDragDelta(dragEventArgs);

        }

        #endregion

        #region Nested type: MouseCapture (In pixel)
        // Holds information about mouse coordination while dragging
        internal class MouseCapture
        {
            /// <summary>
            /// Straight-line distance must exceed 2, so a move of (1,1), about 1.41, does not
            /// count.
            /// </summary>
            private const int MOVE_TOLERANCE = 2;
            public Point OriginalLocation { get; private set; }

            public Point CurrentLocation { get; private set; }

            public MouseCapture(Point point)
            {
                OriginalLocation = point;
            }

            /// <summary>
            /// Stores the point for HasMoved and CurrentLocation, then returns the offset from the
            /// press point.
            /// </summary>
            public Point GetShiftFromOriginal(Point currentLocation)
            {
                CurrentLocation = currentLocation;
                return new Point(currentLocation.X - OriginalLocation.X,
                                 currentLocation.Y - OriginalLocation.Y);
            }

            // Has the mouse been moved since the last call to Capture?
            // Exclude very small moves as they are probably just mouse shake
            public bool HasMoved
            {
                get
                {
                    // Compares against the location last stored by GetShiftFromOriginal; before
                    // the first call it is (0,0).
                    return (Point.Subtract(CurrentLocation, OriginalLocation).Length > MOVE_TOLERANCE);
                }
            }

        }
        #endregion

    }
}
