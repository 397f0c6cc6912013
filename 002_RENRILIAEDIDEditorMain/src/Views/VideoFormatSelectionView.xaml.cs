using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The video format tab; DataContext is VideoFormatEditorVM.
    /// </summary>
    public partial class VideoFormatSelectionView : UserControl
    {
        public VideoFormatSelectionView()
        {
            InitializeComponent();
        }
    }
}
