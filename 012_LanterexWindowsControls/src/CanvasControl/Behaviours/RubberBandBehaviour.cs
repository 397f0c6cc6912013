/*
 * Draws a rubber-band selection rectangle over a CanvasConfigurator and reports the area it
 * covers. A DragHelper starts the gesture only on elements templated by a CanvasConfigurator.
 * DragStarted records the start point, sets _isDragging and adds a RubberBandAdorner. A mouse-up
 * handler, registered to see handled events too, removes the adorner and, if a drag was in
 * progress, executes AreaSelectionEnd with the start and release points. A cancelled drag removes
 * the adorner and clears the flag without running the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;

using Lanterex.Windows.Controls.QuantumCanvas.Adorners;
using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;
using Lanterex.Windows.Controls.QuantumCanvas.EventArguments;

namespace Lanterex.Windows.Controls.CanvasControl.Behaviours
{
    public class RubberBandBehaviour : Behavior<ListBox>
    {
        #region Properties

        #region Dependency Properties

        public static readonly DependencyProperty AreaSelectionEndProperty =
            DependencyProperty.Register("AreaSelectionEnd", typeof (ICommand), typeof (RubberBandBehaviour));


        public ICommand AreaSelectionEnd
        {
            get { return (ICommand) GetValue(AreaSelectionEndProperty); }
            set { SetValue(AreaSelectionEndProperty, value); }
        }

        #endregion

        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();
            // This one cast object serves as the drag source, the adorned element, and the owner
            // of the WindowPanel used for the end point.
            _canvasConfigurator = AssociatedObject as CanvasConfigurator;

            _dragHelper = new DragHelper<ListBox>(_canvasConfigurator, ValidateTarget);
            _dragHelper.CanvasDragStarted += DragStarted;
            _dragHelper.CanvasDragCancelled += DragCancelled;
            // Passing true for handledEventsToo makes MouseUp run even after a child has marked
            // the event handled, so the band is still finished.
            AssociatedObject.AddHandler(UIElement.MouseUpEvent,
                                        new MouseButtonEventHandler(MouseUp), true);
        }

        protected override void OnDetaching()
        {
            _dragHelper.OnDetachDragHelper();
            _dragHelper.CanvasDragStarted -= DragStarted;
            _dragHelper.CanvasDragCancelled -= DragCancelled;
            // A new delegate for the same method and target compares equal to the one added in
            // OnAttached, so this removes it.
            AssociatedObject.RemoveHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(MouseUp));
            base.OnDetaching();
        }

        /// <summary>
        /// Returns the templated parent only when it is a CanvasConfigurator or derives from one,
        /// so the band starts from the canvas itself. Any other element yields null.
        /// </summary>
        private FrameworkElement ValidateTarget(FrameworkElement originalSource, bool ctrKeyDown)
        {
            var source = originalSource.TemplatedParent;
            if (source == null)
            {
                return null;
            }

            var canvasConfigurator = source as CanvasConfigurator;

            return canvasConfigurator;
        }

        private void DragStarted(object sender, CanvasDragStartEventArgs e)
        {
            _dragStartMousePosition = e.Coordinates;
            _isDragging = true;

            AddAdornerLayer();
        }

        private void AddAdornerLayer()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(_canvasConfigurator);
            if (adornerLayer == null)
            {
                return;
            }
            var adorner = new RubberBandAdorner(_canvasConfigurator, _dragStartMousePosition);
            adornerLayer.Add(adorner);
        }

        private void MouseUp(object sender, MouseButtonEventArgs e)
        {
            TryRubberBandFinished(e);
        }

        /// <summary>
        /// Adorners are cleared on every mouse-up, even when no drag was active. The end point is
        /// taken relative to the configurator's WindowPanel.
        /// </summary>
        private void TryRubberBandFinished(MouseEventArgs e)
        {
            ClearAdornerLayers();
            if (!_isDragging)
            {
                return;
            }

            var dragEndPoint = e.GetPosition(_canvasConfigurator.WindowPanel);
            if (AreaSelectionEnd != null)
            {
                AreaSelectionEnd.Execute(new CanvasAreaSelectionEndEventArgs(_dragStartMousePosition, dragEndPoint));
            }
            _isDragging = false;
        }

        /// <summary>
        /// Removes only RubberBandAdorner instances and leaves any other adorners on the
        /// configurator in place.
        /// </summary>
        private void ClearAdornerLayers()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(_canvasConfigurator);
            if (adornerLayer == null)
            {
                return;
            }
            var adorners = adornerLayer.GetAdorners(_canvasConfigurator);

            if (adorners == null)
            {
                return;
            }

            foreach (var adorner in adorners)
            {
                var adornerToRemove = adorner as RubberBandAdorner;
                if (adornerToRemove != null)
                {
                    adornerLayer.Remove(adornerToRemove);
                }
            }
        }

        private void DragCancelled(object sender, CanvasDragEndEventArgs e)
        {
            CancelDrag();
        }

        private void CancelDrag()
        {
            ClearAdornerLayers();
            _isDragging = false;
        }


        private DragHelper<ListBox> _dragHelper;
        private Point _dragStartMousePosition;
        private bool _isDragging;
        private CanvasConfigurator _canvasConfigurator;
    }
}
