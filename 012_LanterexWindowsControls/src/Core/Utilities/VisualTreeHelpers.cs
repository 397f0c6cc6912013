/*
 * Walks the visual tree: the nearest ancestor of a type, starting at the element itself.
 */
namespace Lanterex.Windows.Controls.Core.Utilities
{
    using System.Windows;
    using System.Windows.Media;

    public static class VisualTreeHelpers
    {
        public static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null && !(current is T))
                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            return current as T;
        }
    }
}
