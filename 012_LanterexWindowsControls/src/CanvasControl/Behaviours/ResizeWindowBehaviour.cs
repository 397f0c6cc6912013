/*
 * Turns drags on resize handles inside a ListBox into resize commands. OnAttached wires a
 * DragHelper whose target check accepts only elements templated by a ResizeIndicator and stores
 * that indicator. The start, delta, end and cancel events each build an argument object that
 * carries the indicator's position and a list of DragDataItem wrappers for the items selected when
 * the drag began. That snapshot list and the indicator are shared fields reused for the whole
 * gesture, and each stage is forwarded to its own bindable ICommand.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Lanterex.Windows.Controls.QuantumCanvas.Adorners;
using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;
using Lanterex.Windows.Controls.QuantumCanvas.EventArguments;

namespace Lanterex.Windows.Controls.CanvasControl.Behaviours
{
    public class ResizeWindowBehaviour : Behavior<ListBox>
    {
        #region "Construct and attach to the UIElement or its derived class"

        #region IL DEPENDENCY PROPERTIES

        /// <summary>
        /// Each command property defaults to null, and a null command means that stage of the
        /// resize is simply not reported.
        /// </summary>
        public static readonly DependencyProperty ResizeStartProperty =
            DependencyProperty.Register("ResizeStart", typeof (ICommand), typeof (ResizeWindowBehaviour),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ResizeEndProperty =
            DependencyProperty.Register("ResizeEnd", typeof (ICommand), typeof (ResizeWindowBehaviour),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ResizeCancelledProperty =
            DependencyProperty.Register("ResizeCancelled", typeof (ICommand), typeof (ResizeWindowBehaviour),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ResizingWindowProperty =
            DependencyProperty.Register("ResizingWindow", typeof (ICommand), typeof (ResizeWindowBehaviour),
                                        new PropertyMetadata(null));

        #endregion


        public static readonly DependencyProperty CanvasScaleFactorProperty =
            DependencyProperty.Register("CanvasScaleFactor", typeof (double), typeof (ResizeWindowBehaviour),
                                        new PropertyMetadata(1.0));


        public ICommand ResizeStart
        {
            get { return (ICommand) GetValue(ResizeStartProperty); }
            set { SetValue(ResizeStartProperty, value); }
        }


        public ICommand ResizeEnd
        {
            get { return (ICommand) GetValue(ResizeEndProperty); }
            set { SetValue(ResizeEndProperty, value); }
        }

        public ICommand ResizeCancelled
        {
            get { return (ICommand) GetValue(ResizeCancelledProperty); }
            set { SetValue(ResizeCancelledProperty, value); }
        }

        public ICommand ResizingWindow
        {
            get { return (ICommand) GetValue(ResizingWindowProperty); }
            set { SetValue(ResizingWindowProperty, value); }
        }


        public double CanvasScaleFactor
        {
            get { return (double) GetValue(CanvasScaleFactorProperty); }
            set { SetValue(CanvasScaleFactorProperty, value); }
        }

        #region Methods

        /// <summary>
        /// Runs for each drag delta. Edge handles limit the shift to one axis before it is
        /// forwarded: a West or East handle drops the vertical part, a North or South handle drops
        /// the horizontal part, and any other indicator passes both parts on. For example, a shift
        /// of (12, 5) on an East handle becomes (12, 0). The adjusted shift is written back into
        /// arg, so the drag event argument itself now carries the constrained value.
        /// </summary>
        private void OnResizing(object sender, CanvasDragEventArgs arg)
        {
            switch (_resizeIndicator.PositionIndicator)
            {
                case ControlHelperLib.PositionIndicators.West:
                case ControlHelperLib.PositionIndicators.East:

                    arg.AppliedShift = new Point(arg.AppliedShift.X, 0);
                    break;

                case ControlHelperLib.PositionIndicators.North:
                case ControlHelperLib.PositionIndicators.South:
                    arg.AppliedShift = new Point(0, arg.AppliedShift.Y);
                    break;

                case ControlHelperLib.PositionIndicators.NorthWest:
                    arg.AppliedShift = new Point(arg.AppliedShift.X, arg.AppliedShift.Y);
                    break;
            }


            // Reuses the selection snapshot taken at drag start, so items selected in the middle
            // of a drag are not included.
            var resizeArgs = new CanvasResizeEventArgs(arg.AppliedShift, dataItems,_resizeIndicator.PositionIndicator);
            if (ResizingWindow != null && ResizingWindow.CanExecute(resizeArgs))
            {
                ResizingWindow.Execute(resizeArgs);
            }
        }


        /// <summary>
        /// ValidateTarget decides which pressed elements may start a resize, and the helper's four
        /// events map one-to-one onto the resize handlers.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            var window = AssociatedObject;
            _dragHelper = new DragHelper<ListBox>(window, ValidateTarget);
            _dragHelper.CanvasDragStarted += OnResizeStarted;
            _dragHelper.CanvasDragDelta += OnResizing;
            _dragHelper.CanvasDragComplete += OnResizeEnded;
            _dragHelper.CanvasDragCancelled += OnResizeCancelled;
        }

        protected override void OnDetaching()
        {
            _dragHelper.OnDetachDragHelper();
            base.OnDetaching();
        }


        /// <summary>
        /// Accepts a press only when the element's templated parent is exactly a ResizeIndicator; a
        /// subclass does not match because the types are compared directly. Anything else returns
        /// null, and the Ctrl flag is not consulted. The accepted indicator is kept in
        /// _resizeIndicator, which the start, delta, end and cancel handlers read for the handle
        /// position.
        /// </summary>
        private FrameworkElement ValidateTarget(FrameworkElement OriginalSource, bool ctrKeyDown)
        {
            var temp = OriginalSource.TemplatedParent;
            if (temp == null || temp.GetType() != typeof (ResizeIndicator))
            {
                return null;
            }

            _resizeIndicator = (ResizeIndicator) temp;
            return _resizeIndicator;
        }

        /// <summary>
        /// Forwards a cancelled drag with the dragged item and the start snapshot. Unlike the start
        /// and delta stages, CanExecute is not consulted here.
        /// </summary>
        private void OnResizeCancelled(object sender, CanvasDragEndEventArgs e)
        {
            if (ResizeCancelled != null)
            {
                var canvasResizeEndEventArgs = new CanvasResizeEndEventArgs(new DragDataItem(e.DataItem),dataItems,_resizeIndicator.PositionIndicator);
                ResizeCancelled.Execute(canvasResizeEndEventArgs);
            }
        }

        /// <summary>
        /// Builds a fresh list each time a drag starts, so items from a previous gesture never
        /// carry over.
        /// </summary>
        private void OnResizeStarted(object sender, CanvasDragStartEventArgs e)
        {
            var temp = AssociatedObject;

            dataItems = new List<DragDataItem>();

            foreach (var dataItem in temp.SelectedItems)
            {
                var temp1 = new DragDataItem(dataItem);
                dataItems.Add(temp1);
            }

            // The start arguments report a shift of (0, 0), since no movement has happened yet.
            var canvasResizeStartEventArgs = new CanvasResizeStartEventArgs(new Point(0, 0), dataItems,
                                                                        _resizeIndicator.PositionIndicator);
        
            if (ResizeStart != null && ResizeStart.CanExecute(canvasResizeStartEventArgs))
            {
                ResizeStart.Execute(canvasResizeStartEventArgs);
            }
        }

        /// <summary>
        /// Forwards the finished drag with the dragged item wrapped in a DragDataItem and the same
        /// selection snapshot. Execute is called without a CanExecute check.
        /// </summary>
        private void OnResizeEnded(object sender, CanvasDragEndEventArgs e)
        {
            if (ResizeEnd != null)
            {
                    var canvasResizeEndEventArgs = new CanvasResizeEndEventArgs(new DragDataItem(e.DataItem), dataItems,
                                                                        _resizeIndicator.PositionIndicator);
                ResizeEnd.Execute(canvasResizeEndEventArgs);
            }

        }

        #endregion

        #region Private variables

        private DragHelper<ListBox> _dragHelper;
        private ResizeIndicator _resizeIndicator;
        /// <summary>
        /// Set in OnResizeStarted and shared by every later stage of the same gesture.
        /// </summary>
        private List<DragDataItem> dataItems;

        #endregion

        #endregion
    }
}
