using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// Hosts the editor tabs; DataContext is EDIDFormatterVM.
    /// </summary>
    public partial class EDIDEditorView : UserControl
    {
        public EDIDEditorView()
        {
            InitializeComponent();
        }
    }
}
