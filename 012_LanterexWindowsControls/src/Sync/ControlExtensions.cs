/*
 * Two helpers for reaching into a templated control's visual tree. One returns the root element
 * the template produced. The other looks up a named part of the control's template.
 */
using System.Windows;
using System.Windows.Controls;  
using System.Windows.Media;

namespace Lanterex.Windows.Controls.Sync
{
    internal static class ControlExtensions
    {
        public static FrameworkElement GetTemplateRoot(this Control control)
        {
            // A templated control has its template root as its only visual child. This returns
            // null when the control has no children yet, or when that child is not a
            // FrameworkElement.
            return VisualTreeHelper.GetChildrenCount(control) > 0
                ? VisualTreeHelper.GetChild(control, 0) as FrameworkElement
                : null;
        }

        public static T GetTemplateChild<T>(this Control control, string childName) where T : DependencyObject
        {
            // Searches the template's name scope with this control as templated parent. It returns
            // null when there is no template, no element has that name, or the element is not a T.
            return control.Template?.FindName(childName, control) as T;
        }
    }
}
