/*
 * Turns raw mouse and keyboard events on one WPF element into drag start, move, complete and
 * cancel callbacks. A left or right press on a target accepted by the validation delegate records
 * the press point and the target's DataContext. Later moves report a start once the pointer leaves
 * a 2-unit tolerance, and a move event on every mouse move while a button is held, even before a
 * drag has started. Release completes the drag and Escape cancels it, and both clear the shared
 * state. Positions are measured against the configurator's window panel when the sender is a
 * CanvasConfigurator, otherwise against the sender itself.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanterex.Windows.Controls.QuantumCanvas.EventArguments;
using Lanterex.Windows.Controls.CanvasControl;

namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    public class DragDropHelper<TAssociatedObject> where TAssociatedObject : FrameworkElement
    {
        /// <summary>
        /// Element whose events are hooked; every callback reports it as the sender.
        /// </summary>
        private readonly TAssociatedObject _frameworkElement;
        /// <summary>
        /// Press point and button; null means no valid press is pending, which keeps CanDrag false.
        /// </summary>
        private MouseCapture _mouseCapture;
        /// <summary>
        /// DataContext of the validated target, handed to the start and end callbacks.
        /// </summary>
        private object _dataObject;
        /// <summary>
        /// True from the start callback until release, Escape or a move with no button down.
        /// </summary>
        private bool _isDragging;

        /// <summary>
        /// These are plain delegate properties, so assigning with = replaces any earlier handler.
        /// </summary>
        public EventHandler<CanvasDragMoveEventArgs> CanvasDragMove { get; set; }

        public EventHandler<CanvasDragStartEventArgs> CanvasDragStarted { get; set; }

        public EventHandler<CanvasDragEndEventArgs> CanvasDragComplete { get; set; }

        public EventHandler<CanvasDragEndEventArgs> CanvasDragCancelled { get; set; }

        // Drag only starts on elements that pass this function
        private Func<FrameworkElement, bool, FrameworkElement> ValidateTarget { get; set; }


        /// <summary>
        /// Subscribes at once; the element then holds a reference to this helper until
        /// OnDetachDragHelper removes the handlers. The validator gets the original source and Ctrl
        /// state and returns the element whose DataContext is dragged, or null to refuse.
        /// </summary>
        public DragDropHelper(TAssociatedObject frameworkElement, Func<FrameworkElement, bool, FrameworkElement> validateTarget)
        {
            _frameworkElement = frameworkElement;
            _frameworkElement.MouseMove += ElementMouseMove;
            _frameworkElement.KeyDown += _frameworkElement_KeyDown;
            _frameworkElement.PreviewMouseLeftButtonDown += ElementPreviewMouseLeftButtonDown;
            _frameworkElement.PreviewMouseLeftButtonUp += ElementPreviewMouseLeftButtonUp;
            _frameworkElement.PreviewMouseRightButtonDown += ElementPreviewMouseRightButtonDown;
            _frameworkElement.PreviewMouseRightButtonUp += ElementPreviewMouseRightButtonUp;

            ValidateTarget = validateTarget;

        }

        public void OnDetachDragHelper()
        {
            _frameworkElement.MouseMove -= ElementMouseMove;
            _frameworkElement.KeyDown -= _frameworkElement_KeyDown;
            _frameworkElement.PreviewMouseLeftButtonDown -= ElementPreviewMouseLeftButtonDown;
            _frameworkElement.PreviewMouseLeftButtonUp -= ElementPreviewMouseLeftButtonUp;
            _frameworkElement.PreviewMouseRightButtonDown -= ElementPreviewMouseRightButtonDown;
            _frameworkElement.PreviewMouseRightButtonUp -= ElementPreviewMouseRightButtonUp;

            ValidateTarget = null;
        }

        /// <summary>
        /// Each On* method invokes its delegate only when one is set, passing the associated
        /// element rather than the original event source.
        /// </summary>
        public void OnCanvasDragMove(CanvasDragMoveEventArgs e)
        {
            if (CanvasDragMove != null)
            {
                CanvasDragMove(_frameworkElement, e);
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
            MouseButtonUp(sender, e);
        }
        private void ElementPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PreviewMouseButtonDown(sender, e);
        }

        private void ElementPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseButtonUp(sender, e);

        }

        private void ElementPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            PreviewMouseButtonDown(sender, e);
        }

        /// <summary>
        /// Both buttons land here, and the validator also receives whether either Ctrl key is down.
        /// </summary>
        private void PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement origin = e.OriginalSource as FrameworkElement;

            bool isControlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) ||
                                    Keyboard.IsKeyDown(Key.RightCtrl);

            FrameworkElement item = ValidateTarget(origin, isControlPressed);

            // A null result means this press cannot start a drag, and nothing is recorded.
            if (item == null)
            {
                return;
            }
            IInputElement dragArea = GetInputElement(sender);

            if (dragArea != null)
            {
                // A capture is only made when a drag area resolves; without one CanDrag stays
                // false.
                _mouseCapture = new MouseCapture(e.GetPosition(dragArea), e.ChangedButton);
            }
            _dataObject = item.DataContext;

            // Take care for selected items
            ItemsControl associatedItemsControl = _frameworkElement as ItemsControl;
            if (associatedItemsControl != null)
            {
                ListBoxItem listBoxItem = null;
                // ContainerFromElement walks up from the clicked visual to the ListBoxItem that
                // holds it.
                listBoxItem = associatedItemsControl.ContainerFromElement((Visual)e.OriginalSource) as ListBoxItem;

                if (listBoxItem != null && listBoxItem.IsSelected)
                {
                    // Marking the press handled on an already selected item stops the ListBox from
                    // processing the click, so the current selection stays as it is when a drag
                    // begins.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// processes end of drag action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 

        private void MouseButtonUp(object sender, MouseEventArgs e)
        {
            // Stays (0,0) when no drag area resolves.
            Point currentPosition = new Point(0, 0);
            IInputElement dragArea = GetInputElement(sender);

            if (dragArea != null)
            {
                currentPosition = e.GetPosition(dragArea);
            }
            // Completion fires only if a drag started; a plain click just resets the state.
            if (_isDragging)
            {
                OnDragComplete(new CanvasDragEndEventArgs(_dataObject, currentPosition));
            }
            _isDragging = false;
            _dataObject = null;
            _mouseCapture = null;
        }
        #endregion

        #region Keyboard Events
        /// <summary>
        /// Escape raises cancel even when no drag is in progress, with position (0,0) and a data
        /// object that may be null, and it is always marked handled.
        /// </summary>
        private void _frameworkElement_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }

            OnDragCancelled(new CanvasDragEndEventArgs(_dataObject, new Point(0,0)));
            _isDragging = false;
            _dataObject = null;
            _mouseCapture = null;
            e.Handled = true;
        }
        #endregion

        #region Selection/Rubberband Logic

        private void ElementMouseMove(object sender, MouseEventArgs e)
        {
            
            // With no button down, any pending press is dropped, so a later move cannot start a
            // drag from a stale point.
            if (e.LeftButton != MouseButtonState.Pressed &&
                e.RightButton != MouseButtonState.Pressed)
            {
                _mouseCapture = null;
                _isDragging = false;
                return;
            }

            Point currentPosition = new Point(0, 0);
            // Only CanvasConfigurator have a window panel to track the currentPosition of cell.
            IInputElement dragArea = GetInputElement(sender);
            if (dragArea != null)
            {
                currentPosition = e.GetPosition(dragArea);
            }

            // Starts once per press: the flag blocks repeats, and CanDrag requires the pointer to
            // be past the tolerance.
            if (!_isDragging && CanDrag(currentPosition))
            {
                // Drag has started
                _isDragging = true;
                // The start args carry the current position, not the press point.
                OnDragStarted(new CanvasDragStartEventArgs(_dataObject, currentPosition, PressedMouseButton(e)));
            }

            // this sequence will continue till drag not end
            CanvasDragMoveEventArgs newEvent = new CanvasDragMoveEventArgs(sender, currentPosition);
            // The move args carry the sender rather than the data object.
            OnCanvasDragMove(newEvent);

        }

        private bool CanDrag(Point currentPosition)
        {
            if (_mouseCapture == null)
            {
                return false;
            }

            // Stores the current location for HasMoved; the returned offset is not needed here.
            _mouseCapture.GetShiftFromOriginal(currentPosition);
            return _mouseCapture.HasMoved;
        }

        #endregion

        /// <summary>
        /// Left wins when both buttons are down; Middle is returned when neither is.
        /// </summary>
        private static MouseButton PressedMouseButton(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                return MouseButton.Left;
            }

            if (e.RightButton == MouseButtonState.Pressed)
            {
                return MouseButton.Right;
            }

            return MouseButton.Middle;
        }

        /// <summary>
        /// A CanvasConfigurator is measured through its window panel; any other sender is used
        /// directly if it is an IInputElement, else null.
        /// </summary>
        private static IInputElement GetInputElement(object sender)
        {
            var canvasConfigurator = sender as CanvasConfigurator;

            if (canvasConfigurator != null)
            {
                return canvasConfigurator.WindowPanel;
            }
            else
            {
                return sender as IInputElement;
            }
        }

        #region Nested type: MouseCapture
        // In pixel
        // Holds information about mouse coordination while dragging
        internal class MouseCapture
        {
            /// <summary>
            /// Straight-line distance must exceed 2: a move of (1,1) is about 1.41 and does not
            /// count, while (2,2) is about 2.83 and does.
            /// </summary>
            private const int MOVE_TOLERANCE = 2;
            public Point OriginalLocation { get; private set; }

            public Point CurrentLocation { get; private set; }

            public bool IsLeftMouseButtonCapture { get; private set; }

            public bool IsRightMouseButtonCapture { get; private set; }

            /// <summary>
            /// Derived from the button recorded at construction; a middle or other button leaves
            /// both flags false and reports Middle.
            /// </summary>
            public MouseButton ActiveDragMouseButton
            {
                get
                {
                    if (IsLeftMouseButtonCapture)
                    {
                        return MouseButton.Left;
                    }

                    return IsRightMouseButtonCapture ? MouseButton.Right : MouseButton.Middle;
                }
            }

            public MouseCapture(Point point, MouseButton buttonPressed)
            {
                OriginalLocation = point;
                IsLeftMouseButtonCapture = buttonPressed == MouseButton.Left;
                IsRightMouseButtonCapture = buttonPressed == MouseButton.Right;
            }

            /// <summary>
            /// Stores the point as CurrentLocation and returns the offset from the press point,
            /// e.g. a press at (10,10) and the current point (13,14) give (3,4).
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
                    // Compares against the location last stored by GetShiftFromOriginal, so read
                    // it only after that call.
                    return (Point.Subtract(CurrentLocation, OriginalLocation).Length > MOVE_TOLERANCE);
                }
            }

        }
        #endregion

    }
}
