using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The audio tab; DataContext is AudioTabVM.
    /// </summary>
    public partial class AudioTabView : UserControl
    {
        public AudioTabView()
        {
            InitializeComponent();
        }
    }
}
