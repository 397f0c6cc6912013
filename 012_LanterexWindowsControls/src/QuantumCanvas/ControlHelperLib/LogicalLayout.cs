/*
 * Row and column of a grid cell; CanvasCalculator multiplies them by cell size plus gap.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    public struct LogicalLayout
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public LogicalLayout(int row, int column):this()
        {
            Row = row;
            Column = column;
        }
    }
}
