using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The CE timings tab; DataContext is CETimingsTabVM.
    /// </summary>
    public partial class CETimingsTabView : UserControl
    {
        public CETimingsTabView()
        {
            InitializeComponent();
        }
    }
}
