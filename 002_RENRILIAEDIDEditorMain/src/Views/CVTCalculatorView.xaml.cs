using System.Windows;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The CVT calculator dialog; DataContext is CVTCalculatorVM.
    /// </summary>
    public partial class CVTCalculatorView : Window
    {
        public CVTCalculatorView()
        {
            InitializeComponent();
        }
    }
}
