using System.Windows;
using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;

namespace Lanterex.Windows.Controls.QuantumCanvas.Interfaces
{
    /// <summary>
    /// Works out the area a grid of displays takes on the canvas.
    /// </summary>
    public interface ICanvasCalculator
    {
        /// <summary>
        /// The bounds of rows × columns rectangles of sizePerRect, separated by the mullions.
        /// </summary>
        Rect CalculateBounds(Size sizePerRect, Mullion mullion, int rows, int columns);
    }
}
