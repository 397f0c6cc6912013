using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The EDID report beside the EDID editor; DataContext is EDIDEditorVM.
    /// </summary>
    public partial class EDIDEditorMainView : UserControl
    {
        public EDIDEditorMainView()
        {
            InitializeComponent();
        }
    }
}
