/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Optional_Features.Views
{
    /// <summary>
    /// Interaction logic for InputsBoxDualTabsView.xaml
    /// </summary>
    public partial class InputsBoxDualTabsView : UserControl
    {
        public InputsBoxDualTabsView()
        {
            // Builds the elements declared in the markup, so it must run before any of them are
            // used.
            this.InitializeComponent();
        }
    }
}
