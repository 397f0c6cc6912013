/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Optional_Features.Views
{
    /// <summary>
    /// Interaction logic for InputsBoxTab2View.xaml
    /// </summary>
    public partial class InputsBoxTab2View : UserControl
    {
        public InputsBoxTab2View()
        {
            // Builds the elements declared in the markup, so it must run before any of them are
            // used.
            this.InitializeComponent();
        }
    }
}
