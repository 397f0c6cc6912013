/*
 * Plain mutable holder for two Point values and a bool flag; it has no logic, so whoever sets the
 * values decides what they mean.
 */
using System.Windows;
using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;

namespace Lanterex.Windows.Controls.QuantumCanvas.Canvas.Helpers
{
    internal class ScrollViewerHelper
    {
        public Point scrollbarPositions
        {
            get;
            set;
        }
        public Point scrollableSize
        {
            get;
            set;
        }
        public bool IsPositionSetForSizeDifference
        {
            get;
            set;
        }
    }
}
