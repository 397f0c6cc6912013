using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The options tab; DataContext is OptionsTabVM.
    /// </summary>
    public partial class OptionsTabView : UserControl
    {
        public OptionsTabView()
        {
            InitializeComponent();
        }
    }
}
