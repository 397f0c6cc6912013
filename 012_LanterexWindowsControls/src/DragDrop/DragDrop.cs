/*
 * Attached drag and drop for MVVM: IsDragSource starts a drag of the item under the mouse,
 * IsDropTarget passes the drag's stages to the IDropTarget set as DropHandler (the element's
 * DataContext when none is set, if it is one) and shows the adorner the handler asks for.
 *   <ListBox dd:DragDrop.IsDragSource="True" dd:DragDrop.IsDropTarget="True" dd:DragDrop.DropHandler="{Binding Drop}" />
 */
namespace Lanterex.Windows.Controls.DragDrop
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Lanterex.Windows.Controls.Core.Utilities;

    public static class DragDrop
    {
        /// <summary>
        /// Items dragged from a source are stored in the DataObject under this key. CreateDropInfo
        /// unwraps data found under it and passes any other data object on unchanged.
        /// </summary>
        private const string DataFormat = "Lanterex.Windows.Controls.DragDrop";

        /// <summary>
        /// One drag state is shared by every drag source. It is set on a button press over an item,
        /// and cleared when the button is found released or when DoDragDrop returns.
        /// </summary>
        private static DragInfo _dragInfo;
        /// <summary>
        /// A single adorner is shared across all drop targets. ShowAdorner replaces it and
        /// RemoveAdorner clears it.
        /// </summary>
        private static Adorner _dropTargetAdorner;

        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop),
                new UIPropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop),
                new UIPropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement target)
        {
            return (bool)target.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(UIElement target, bool value)
        {
            target.SetValue(IsDragSourceProperty, value);
        }

        public static bool GetIsDropTarget(UIElement target)
        {
            return (bool)target.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }

        public static IDropTarget GetDropHandler(UIElement target)
        {
            return (IDropTarget)target.GetValue(DropHandlerProperty);
        }

        public static void SetDropHandler(UIElement target, IDropTarget value)
        {
            target.SetValue(DropHandlerProperty, value);
        }

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // Handlers are detached before being attached, so setting true twice does not attach
            // them twice, and setting false leaves none. The cast throws on an element that is not
            // a UIElement.
            element.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
            element.PreviewMouseMove -= DragSource_PreviewMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove += DragSource_PreviewMouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // AllowDrop follows the flag, so the element receives drag events only while it is a
            // drop target.
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragEnter -= DropTarget_PreviewDragEnter;
            element.PreviewDragOver -= DropTarget_PreviewDragOver;
            element.PreviewDragLeave -= DropTarget_PreviewDragLeave;
            element.PreviewDrop -= DropTarget_PreviewDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragEnter += DropTarget_PreviewDragEnter;
                element.PreviewDragOver += DropTarget_PreviewDragOver;
                element.PreviewDragLeave += DropTarget_PreviewDragLeave;
                element.PreviewDrop += DropTarget_PreviewDrop;
            }
        }

        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var source = (UIElement)sender;
            object item;
            IEnumerable collection;
            UIElement container;
            GetItemAt(source, e.OriginalSource as DependencyObject, out item, out collection, out container);
            // The press position is kept to measure the drag threshold. A press that finds no item
            // clears any earlier drag state, so no drag starts from it.
            _dragInfo = item == null ? null : new DragInfo(item, collection, source, e.GetPosition(source));
        }

        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var source = (UIElement)sender;
            // Moves over any element other than the one that was pressed are ignored.
            if (_dragInfo == null || _dragInfo.VisualSource != source)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _dragInfo = null;
                return;
            }

            var delta = e.GetPosition(source) - _dragInfo.DragStartPosition;
            // The drag starts only once the mouse has moved the system drag distance along either
            // axis. With thresholds of 4, a move of 2 across and 3 down returns here.
            if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            var data = new DataObject(DataFormat, _dragInfo.SourceItem);
            try
            {
                // DoDragDrop runs the whole drag before returning. The finally block therefore
                // clears the drag state and any adorner left by the last target after every drag,
                // including one that throws.
                System.Windows.DragDrop.DoDragDrop(source, data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
            finally
            {
                _dragInfo = null;
                RemoveAdorner();
            }
        }

        private static DropInfo CreateDropInfo(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            object item;
            IEnumerable collection;
            UIElement container;
            GetItemAt(target, e.OriginalSource as DependencyObject, out item, out collection, out container);
            // Data from these sources is unwrapped to the dragged item; other data is handed on as
            // the raw IDataObject. The shared drag state is passed as it stands.
            var data = e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) : e.Data;
            return new DropInfo(data, _dragInfo, container, item, collection);
        }

        private static IDropTarget GetHandler(object sender)
        {
            // Casting to FrameworkElement throws for a drop target that is only a UIElement. A
            // DropHandler set on the element takes precedence over its DataContext.
            var element = (FrameworkElement)sender;
            return GetDropHandler(element) ?? element.DataContext as IDropTarget;
        }

        private static void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            var handler = GetHandler(sender);
            if (handler != null)
                handler.DragEnter(CreateDropInfo(sender, e));
            // Enter also runs the DragOver path, so the effects and adorner are set on the first
            // event rather than on the next move.
            DropTarget_PreviewDragOver(sender, e);
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            var handler = GetHandler(sender);
            var dropInfo = CreateDropInfo(sender, e);
            if (handler != null)
                handler.DragOver(dropInfo);

            // Effects starts as None in a new DropInfo, so the drop is refused when there is no
            // handler or when the handler sets nothing. Marking the event handled keeps the
            // system's own effect from applying.
            e.Effects = dropInfo.Effects;
            ShowAdorner(dropInfo);
            e.Handled = true;
        }

        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // The shared adorner is removed first, whichever target it was shown for.
            RemoveAdorner();
            var handler = GetHandler(sender);
            if (handler != null)
                handler.DragLeave(CreateDropInfo(sender, e));
            e.Handled = true;
        }

        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            RemoveAdorner();
            var handler = GetHandler(sender);
            var dropInfo = CreateDropInfo(sender, e);
            if (handler != null)
            {
                // DragOver is asked again with a DropInfo for the drop point, so the handler
                // decides Effects there. Drop is called only if it accepted.
                handler.DragOver(dropInfo);
                if (dropInfo.Effects != DragDropEffects.None)
                    handler.Drop(dropInfo);
            }

            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void ShowAdorner(DropInfo dropInfo)
        {
            var adorned = dropInfo.VisualTargetItem;
            // The current adorner is removed when the handler asks for none, asks for another
            // type, or the mouse is over another item. The same type over the same item is kept,
            // so moves within one item do not recreate it.
            if (_dropTargetAdorner != null && (dropInfo.DropTargetAdorner == null ||
                _dropTargetAdorner.GetType() != dropInfo.DropTargetAdorner || _dropTargetAdorner.AdornedElement != adorned))
                RemoveAdorner();

            if (_dropTargetAdorner != null || dropInfo.DropTargetAdorner == null || adorned == null)
                return;

            var layer = AdornerLayer.GetAdornerLayer(adorned);
            if (layer == null)
                return;
            // The requested type needs a constructor that takes the adorned element, as
            // DropTargetHighlightAdorner has; otherwise Activator throws.
            _dropTargetAdorner = (Adorner)Activator.CreateInstance(dropInfo.DropTargetAdorner, adorned);
            layer.Add(_dropTargetAdorner);
        }

        private static void RemoveAdorner()
        {
            if (_dropTargetAdorner == null)
                return;
            var layer = AdornerLayer.GetAdornerLayer(_dropTargetAdorner.AdornedElement);
            if (layer != null)
                layer.Remove(_dropTargetAdorner);
            // The field is cleared even when no layer is found for the adorned element.
            _dropTargetAdorner = null;
        }

        /// <summary>
        /// Finds the item under the hit element: the item of its container in an ItemsControl (the
        /// element itself or its nearest ItemsControl ancestor), else the element's DataContext.
        /// </summary>
        private static void GetItemAt(UIElement element, DependencyObject hit, out object item, out IEnumerable collection, out UIElement container)
        {
            // Collection comes from the element itself or from its nearest ItemsControl ancestor,
            // with ItemsSource preferred over Items. Only an element that is itself an
            // ItemsControl takes its item from the container under the hit.
            var itemsControl = element as ItemsControl ?? VisualTreeHelpers.FindAncestor<ItemsControl>(VisualTreeHelper.GetParent(element));
            collection = itemsControl == null ? null : (itemsControl.ItemsSource ?? itemsControl.Items);
            item = null;
            container = element;

            if (element is ItemsControl && hit != null)
            {
                // A hit outside every container leaves item null and the container as the
                // ItemsControl itself; on a press, a null item means nothing is dragged.
                var itemContainer = ItemsControl.ContainerFromElement(itemsControl, hit) as UIElement;
                if (itemContainer != null)
                {
                    item = itemsControl.ItemContainerGenerator.ItemFromContainer(itemContainer);
                    container = itemContainer;
                }

                return;
            }

            var frameworkElement = element as FrameworkElement;
            // A plain element offers its DataContext as the item, which may be null.
            if (frameworkElement != null)
                item = frameworkElement.DataContext;
        }
    }
}
