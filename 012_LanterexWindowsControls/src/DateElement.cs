using System;
using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Represents an element placed by date.
    /// </summary>
    internal sealed class DateElement : IComparable<DateElement>
    {
        #region Constructors

        internal DateElement(UIElement element, DateTime date, DateTime dateEnd) : this(element, date, dateEnd, -1)
        {
        }

        internal DateElement(UIElement element, DateTime date, DateTime dateEnd, int originalIndex)
        {
            Element = element;
            Date = date;
            DateEnd = dateEnd;
            _originalIndex = originalIndex;
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// Override of base ToString
        /// </summary>
        public override string ToString()
        {
            var fe = Element as FrameworkElement;
            if (fe == null)
            {
                return base.ToString();
            }
            else if (fe.Tag != null)
            {
                return fe.Tag.ToString();
            }
            else
            {
                return fe.Name;
            }
        }

        /// <summary>
        /// IComparable<DateElement> impl
        /// </summary>
        public int CompareTo(DateElement d)
        {
            // compare dates
            int dateResult = Date.CompareTo(d.Date);
            if (dateResult != 0)
            {
                return dateResult;
            }
            else
            {
                // sort by the original index
                if (_originalIndex >= 0)
                {
                    return _originalIndex.CompareTo(d._originalIndex);
                }
                else
                {
                    // Same date and no "original index" - The most difficult
                    // case, since we need a consistent sorting algorithm
                    // that also respects the DateEnd.
                    // reverse end dates, since DateTime.MaxValue represents "until the end of time"
                    // and should be considered "greater than" (later than) any valid date.
                    return -DateEnd.CompareTo(d.DateEnd);
                }
            }
        }

        #endregion

        #region Private Fields

        private readonly int _originalIndex;

        #endregion

        #region Public Fields

        public readonly UIElement Element;
        public readonly DateTime Date;
        // date on which this element ends
        public readonly DateTime DateEnd;
        public Rect PlacementRectangle;
        public int Column;
        public int ColumnSpan = 1;

        #endregion
    }
}
