/*
 * WPF user control adding no behaviour beyond its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>Interaction logic for LegendboxView.xaml</summary>
    public partial class LegendboxView : UserControl
    {
        public LegendboxView()
        {
            // Loads the XAML tree; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
