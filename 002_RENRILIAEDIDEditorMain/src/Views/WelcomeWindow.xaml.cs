using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The welcome dialog shown at start; DataContext is WelcomeWindowVM.
    /// </summary>
    public partial class WelcomeWindow : Window
    {
        public WelcomeWindow()
        {
            InitializeComponent();
        }
    }
}
