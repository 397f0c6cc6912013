using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using Lanterex.Windows.Controls.QuantumCanvas.Canvas.Helpers;

namespace Lanterex.Windows.Controls.CanvasControl
{
    /// <summary>
    /// ScrollViewer used in the tabbed presentation views that remembers the scroll positions of each data context.
    /// </summary>
    public class MyScrollViewer : ScrollViewer
    {
        #region local properties
        private static readonly ConditionalWeakTable<object, ScrollViewerHelper> _scrollViewerByDataContext
            = new ConditionalWeakTable<object, ScrollViewerHelper>();

        private bool _oneOff;
        private object _currentDataContext;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets whether the <see cref="MyScrollViewer"/> is still switching tabs.
        /// </summary>
        public static bool IsSwitching { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MyScrollViewer"/> class.
        /// </summary>
        public MyScrollViewer()
        {
            ScrollChanged += MyScrollViewer_ScrollChanged;
            DataContextChanged += MyScrollViewer_DataContextChanged;
            LayoutUpdated += MyScrollViewer_LayoutUpdated;
            Loaded += MyScrollViewer_Loaded;
        }

        private void MyScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            _oneOff = true;
            var me = sender as MyScrollViewer;

            // preload otherwise layout updated gets called a lot
            // store the data context so we know we are done with this one :)
            _currentDataContext = me.DataContext;
            if (_currentDataContext == null)
            {
                return;
            }

            if (!_scrollViewerByDataContext.TryGetValue(_currentDataContext, out _))
            {
                var scrollViewerHelper = new ScrollViewerHelper();

                _scrollViewerByDataContext.AddOrUpdate(_currentDataContext, scrollViewerHelper);

                scrollViewerHelper.scrollableSize = new Point(me.ScrollableWidth, me.ScrollableHeight);
                scrollViewerHelper.scrollbarPositions = new Point(me.HorizontalOffset, me.VerticalOffset);
            }
        }

        private void MyScrollViewer_LayoutUpdated(object sender, System.EventArgs e)
        {
            if (_oneOff && IsLoaded)
            {
                _oneOff = false;

                MoveToPresetPositions(_currentDataContext, sender as MyScrollViewer);
            }

            IsSwitching = false;
        }

        private void MyScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var me = sender as MyScrollViewer;

            if (!me.IsLoaded || DataContext == null)
            {
                return;
            }

            ScrollViewerHelper scrollViewerHelper = null;

            // figure out if we have data already for this data context and add
            if (!_scrollViewerByDataContext.TryGetValue(DataContext, out scrollViewerHelper))
            {
                // nothing here yet so make a new instance and store the co-ordinates
                scrollViewerHelper = new ScrollViewerHelper();

                _scrollViewerByDataContext.AddOrUpdate(DataContext, scrollViewerHelper);
            }
            else
            {
                // looks like we already know about this one so lets use that instance
                // figure out if we already have corrected positions in this instance, as the layoutupdated event is fired off
                // more than once and this messes up the positions
                if (!scrollViewerHelper.IsPositionSetForSizeDifference)
                {
                    var currentSize = new Point(me.ScrollableWidth, me.ScrollableHeight);
                    CompareScrollSizeAndSetNewOffset(scrollViewerHelper, currentSize);

                    if (scrollViewerHelper.IsPositionSetForSizeDifference)
                    {
                        ScrollToHorizontalOffset(scrollViewerHelper.scrollbarPositions.X);
                        ScrollToVerticalOffset(scrollViewerHelper.scrollbarPositions.Y);
                        scrollViewerHelper.IsPositionSetForSizeDifference = false;
                    }
                }
            }

            // we already know about this entry so now just update it with also tasty new values
            scrollViewerHelper.scrollableSize = new Point(me.ScrollableWidth, me.ScrollableHeight);
            scrollViewerHelper.scrollbarPositions = new Point(me.HorizontalOffset, me.VerticalOffset);
        }

        /// <summary>
        /// Calculates the new offset based upon the size change.
        /// </summary>
        private static double CalculateNewOffset(double newExtent, double oldExtent, double oldOffset)
        {
            // claculate the new offset
            var newOffset = (oldOffset / oldExtent) * newExtent;

            // lets use that as the new offset
            return newOffset;
        }

        private void MyScrollViewer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MoveToPresetPositions(e.NewValue, sender as MyScrollViewer);
        }

        private static void CompareScrollSizeAndSetNewOffset(ScrollViewerHelper scrollViewerHelper, Point currentSize)
        {
            // check X
            if (scrollViewerHelper.scrollableSize.X > 0.0)
            {
                if (scrollViewerHelper.scrollableSize.X != currentSize.X)
                {
                    // calculate the new offset
                    var newOffset = CalculateNewOffset(currentSize.X, scrollViewerHelper.scrollableSize.X,
                        scrollViewerHelper.scrollbarPositions.X);

                    // set the x in the scroller helper to this
                    scrollViewerHelper.scrollbarPositions = new Point(newOffset,
                        scrollViewerHelper.scrollbarPositions.Y);

                    // flag that we have already traversed this one
                    scrollViewerHelper.IsPositionSetForSizeDifference = true;
                }
            }

            // do the same for y
            if (scrollViewerHelper.scrollableSize.Y > 0.0)
            {
                if (scrollViewerHelper.scrollableSize.Y != currentSize.Y)
                {
                    // calculate the new offset
                    var newOffset = CalculateNewOffset(currentSize.Y, scrollViewerHelper.scrollableSize.Y,
                        scrollViewerHelper.scrollbarPositions.Y);

                    // set the y in the scroller helper to this
                    scrollViewerHelper.scrollbarPositions =
                        new Point(scrollViewerHelper.scrollbarPositions.X, newOffset);

                    // flag that we have already traversed this one
                    scrollViewerHelper.IsPositionSetForSizeDifference = true;
                }
            }
        }

        /// <summary>
        /// Moves the tab to the new preset positions in the scroll viewer.
        /// </summary>
        /// <param name="dataContext">The object at the tab's data context.</param>
        /// <param name="scrollViewer">The scroll viewer.</param>
        private void MoveToPresetPositions(object dataContext, MyScrollViewer scrollViewer)
        {
            if (dataContext == null)
            {
                return;
            }

            // use the object itself to retrieve the stored positions for this data context
            ScrollViewerHelper scrollViewerHelper;
            if (!_scrollViewerByDataContext.TryGetValue(dataContext, out scrollViewerHelper))
            {
                return;
            }

            // flag the switch until the next layout update
            IsSwitching = true;

            // on data context changed, the scrollviewer actuals are not updated
            if (scrollViewer == null)
            {
                var currentSize = new Point(ScrollableWidth, ScrollableHeight);
                CompareScrollSizeAndSetNewOffset(scrollViewerHelper, currentSize);
            }

            ScrollToHorizontalOffset(scrollViewerHelper.scrollbarPositions.X);
            ScrollToVerticalOffset(scrollViewerHelper.scrollbarPositions.Y);
        }
    }
}
