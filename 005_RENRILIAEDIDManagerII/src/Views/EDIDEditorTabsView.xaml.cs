/*
 * WPF user control code-behind that only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Views
{
    public partial class EDIDEditorTabsView : UserControl
    {
        public EDIDEditorTabsView()
        {
            InitializeComponent();
        }
    }
}
