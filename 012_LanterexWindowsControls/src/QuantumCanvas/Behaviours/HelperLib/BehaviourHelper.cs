/*
 * Static helpers for mouse behaviours: a threshold test for when pointer movement counts as a
 * drag, and a lookup of the templated parent of an event's original source.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Behaviours.HelperLib
{
    using System;
    using System.Windows;

    public class BehaviourHelper
    {
        public static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            // Either axis alone can pass the test. Example: with both system minimums at 4, a move
            // of (3,4) counts because Y reaches 4, while (3,3) does not.
            return (Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance)
                   ||
                   (Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }

        public static DependencyObject GetTemplatedParent(object originalSource)
        {
            // Any source that is not a FrameworkElement, including null, yields null rather than
            // throwing.
            var source = originalSource as FrameworkElement;

            if (source == null)
            {
                return null;
            }

            return source.TemplatedParent;
        }
    }
}
