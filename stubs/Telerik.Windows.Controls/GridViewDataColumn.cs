// Stand-in for the Telerik UI suite for WPF (Telerik.Windows.Controls), which no registry serves: a grid column that
// shows a bound value, here WPF's own DataGridTextColumn.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class GridViewDataColumn : DataGridTextColumn
    {
    }
}
