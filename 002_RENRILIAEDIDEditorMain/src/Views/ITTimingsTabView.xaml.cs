using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The established and standard timings tab; DataContext is ITTimingsTabVM.
    /// </summary>
    public partial class ITTimingsTabView : UserControl
    {
        public ITTimingsTabView()
        {
            InitializeComponent();
        }
    }
}
