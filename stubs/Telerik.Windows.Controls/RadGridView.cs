// Stand-in for the Telerik UI suite for WPF (Telerik.Windows.Controls), which no registry serves: the grid view,
// here WPF's own DataGrid (through GridViewDataControl).
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class RadGridView : GridViewDataControl
    {
    }
}
