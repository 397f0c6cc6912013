using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    /// <summary>
    /// Visual tree look-ups for the canvas controls.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// The first descendant of parent, depth first, that is a T; null when there is none.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The panel that hosts the items of itemsControl, once its ItemsPresenter (if any) has
        /// built it.
        /// </summary>
        public static T GetItemsPanel<T>(ItemsControl itemsControl) where T : Panel
        {
            ItemsPresenter presenter = FindVisualChild<ItemsPresenter>(itemsControl);
            if (presenter != null)
            {
                presenter.ApplyTemplate();
            }
            return FindVisualChild<T>(itemsControl);
        }
    }
}
