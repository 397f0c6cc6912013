// Stand-in for the Telerik UI suite for WPF (Telerik.Windows.Controls), which no registry serves: a context menu, here
// WPF's own ContextMenu, attached to an element through RadContextMenu.ContextMenu.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadContextMenu : ContextMenu
    {
        /// <summary>The menu an element opens on a right click; it becomes the element's ContextMenu.</summary>
        public static new readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu), new PropertyMetadata(null, OnContextMenuChanged));

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element != null)
                element.ContextMenu = (ContextMenu)e.NewValue;
        }
    }
}
