/*
 * Removes or finds adorners of an element on an AdornerLayer: by adorner type, all at once, or
 * down a tree of panels, decorators and content controls. The type-filtered methods check for
 * nulls and return quietly, while the remove-all methods swallow every exception instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Lanterex.Windows.Controls.Extensions
{
    public static class AdornerExtensions
    {
        public static void RemoveAdorners<T>(this AdornerLayer adr, UIElement elem)
        {
            if (adr != null && elem != null)
            {
                var ades = adr.GetAdorners(elem);
                if (ades == null)
                    return;

                // Walks from the last adorner to the first and removes only those of type T,
                // leaving the others in place.
                for (var i = ades.Length - 1; i >= 0; i--)
                {
                    if (ades[i] is T)
                        adr.Remove(ades[i]);
                }
            }
        }

        public static bool Contains<T>(this AdornerLayer adr, UIElement elem)
        {
            if (adr != null && elem != null)
            {
                var ades = adr.GetAdorners(elem);
                if (ades == null)
                    return false;

                // Returns true at the first adorner of type T; a null layer, element or adorner
                // list gives false.
                for (var i = ades.Length - 1; i >= 0; i--)
                {
                    if (ades[i] is T)
                        return true;
                }
            }

            return false;
        }

        public static void RemoveAll(this AdornerLayer adr, UIElement elem)
        {
            // Any failure, including a null layer, is discarded, and the call does nothing more
            // from that point.
            try
            {
                var ades = adr.GetAdorners(elem);
                if (ades == null)
                    return;

                foreach (var current in ades)
                    adr.Remove(current);
            }
            catch { }
        }

        public static void RemoveAllRecursive(this AdornerLayer adr, UIElement element)
        {
            try
            {
                Action<UIElement> recurse = null;

                // Descends only through Panel children, a Decorator's Child, and a
                // ContentControl's Content when that is a UIElement; other content is not visited.
                // A null Decorator child reaches RemoveAll, which discards the resulting error,
                // and the walk stops there.
                recurse = (elem) =>
                {
                    adr.RemoveAll(elem);

                    if (elem is Panel)
                    {
                        foreach (UIElement child in ((Panel)elem).Children)
                            recurse(child);
                    }
                    else if (elem is Decorator)
                    {
                        recurse(((Decorator)elem).Child);
                    }
                    else if (elem is ContentControl)
                    {
                        if (((ContentControl)elem).Content is UIElement)
                            recurse(((ContentControl)elem).Content as UIElement);
                    }
                };

                recurse(element);
            }
            catch { }
        }
    }
}
