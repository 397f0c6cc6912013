/*
 * Horizontal and vertical gaps between grid cells, added to cell width and height when
 * CanvasCalculator places cells.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    public struct Mullion
    {
        public double Horizontal { get; set; }
        public double Vertical { get; set; }
        public Mullion(double horizontal, double vertical):this()
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }
    }
}
