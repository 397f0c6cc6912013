/*
 * The tab-header panel of ScrollableTabControl: lays the headers out in one row, shifts the row so
 * the selected header is in view, and tells when the row is wider than the room it has (so the
 * control shows its navigation menu).
 */
namespace Lanterex.Windows.Controls.Primitives
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class ScrollableTabPanel : Panel
    {
        /// <summary>
        /// How far the header row is shifted left. Each arrange clamps it to between 0 and the
        /// extent minus the panel width.
        /// </summary>
        private double _offset;
        /// <summary>
        /// Sum of all headers' desired widths from the last measure. Comparing it with the arranged
        /// width decides whether the navigation menu shows.
        /// </summary>
        private double _extent;
        /// <summary>
        /// Null until the first arrange, so the first arrange always raises
        /// NavigationMenuVisibilityChanged, whichever value it computes.
        /// </summary>
        private bool? _showNavigationMenu;

        public ScrollableTabPanel()
        {
            ClipToBounds = true;
        }

        public event EventHandler<NavigationMenuVisibilityChangedRoutedEventArgs> NavigationMenuVisibilityChanged;

        /// <summary>Scrolls the selected header into view; with force it is aligned even when partly visible.</summary>
        public void MakeVisible2(bool force)
        {
            var selected = InternalChildren.OfType<TabItem>().FirstOrDefault(t => t.IsSelected);
            if (selected == null)
                return;

            // Adds up the widths of the headers before the selected one. With widths 80, 60 and
            // 100 and the third selected, left is 140 and right is 240. A 200-wide panel at offset
            // 0 then moves the offset to 40.
            double left = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child == selected)
                    break;
                left += child.DesiredSize.Width;
            }

            var right = left + selected.DesiredSize.Width;
            // With force, the selected header's left edge is lined up with the panel's left edge,
            // even if it was already fully shown.
            if (force || left < _offset)
                _offset = left;
            if (right > _offset + ActualWidth)
                _offset = right - ActualWidth;
            // The new offset takes effect, and is clamped, only in the next ArrangeOverride.
            InvalidateArrange();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0, height = 0;
            foreach (UIElement child in InternalChildren)
            {
                // An infinite width lets each header report its full width instead of being
                // squeezed into the panel.
                child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
                width += child.DesiredSize.Width;
                height = Math.Max(height, child.DesiredSize.Height);
            }

            _extent = width;
            // The panel asks for no more than the available width; ClipToBounds hides the headers
            // that overflow it.
            return new Size(double.IsInfinity(availableSize.Width) ? width : Math.Min(width, availableSize.Width), height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // When all headers fit, the extent minus the width is negative and Max brings the
            // offset back to 0.
            _offset = Math.Max(0, Math.Min(_offset, _extent - finalSize.Width));
            double x = -_offset;
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(new Rect(x, 0, child.DesiredSize.Width, finalSize.Height));
                x += child.DesiredSize.Width;
            }

            var show = _extent > finalSize.Width;
            // The event is raised only when the need for the menu changes, not on every arrange.
            if (_showNavigationMenu != show)
            {
                _showNavigationMenu = show;
                NavigationMenuVisibilityChanged?.Invoke(this, new NavigationMenuVisibilityChangedRoutedEventArgs(show));
            }

            return finalSize;
        }

        public class NavigationMenuVisibilityChangedRoutedEventArgs : RoutedEventArgs
        {
            public NavigationMenuVisibilityChangedRoutedEventArgs(bool showNavigationMenu)
            {
                ShowNavigationMenu = showNavigationMenu;
            }

            public bool ShowNavigationMenu { get; private set; }
        }
    }
}
