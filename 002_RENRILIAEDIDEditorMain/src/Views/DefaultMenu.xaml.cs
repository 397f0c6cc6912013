using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The main menu bar; DataContext is MainMenuVM.
    /// </summary>
    public partial class DefaultMenu : UserControl
    {
        public DefaultMenu()
        {
            InitializeComponent();
        }
    }
}
