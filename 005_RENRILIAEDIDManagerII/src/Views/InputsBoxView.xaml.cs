/*
 * WPF user control whose whole content comes from XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>Interaction logic for InputsBoxView.xaml</summary>
    public partial class InputsBoxView : UserControl
    {
        public InputsBoxView()
        {
            // Builds the markup's elements; skipping it leaves the control empty.
            InitializeComponent();
        }
    }
}
