/*
 * WPF user control whose content and behaviour come only from XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>
    /// Interaction logic for MatchOutputView.xaml
    /// </summary>
    public partial class MatchOutputView : UserControl
    {
        public MatchOutputView()
        {
            // Loads the markup; omitting it leaves an empty control.
            InitializeComponent();
        }
    }
}
