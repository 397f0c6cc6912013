/*
 * Walks up the element tree from a child to the nearest ancestor of a requested type, and returns
 * null when the walk runs out of parents without finding one.
 */
using System.Windows;
using System.Windows.Media;

namespace RENRILIA.Infrastructure.Helpers
{
    public static class WPFHelpers
    {
        /// <summary>The nearest parent of the given type in the visual (or logical) tree, or null.</summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            var current = child;
            while (current != null)
            {
                // Visuals are walked through the visual tree; other elements, such as content
                // elements in a document, through the logical tree.
                var parent = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
                // A content element with no parent from the helper can still report one through
                // its Parent property.
                if (parent == null && current is FrameworkContentElement)
                {
                    parent = ((FrameworkContentElement)current).Parent;
                }
                // The child itself is never tested: the check starts with its parent.
                var match = parent as T;
                if (match != null)
                {
                    return match;
                }
                current = parent;
            }
            return null;
        }
    }
}
