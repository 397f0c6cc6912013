using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The editor tabs; DataContext is EDIDContentEditorVM.
    /// </summary>
    public partial class EDIDEditorTabView : UserControl
    {
        public EDIDEditorTabView()
        {
            InitializeComponent();
        }
    }
}
