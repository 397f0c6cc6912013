/*
 * WPF user control with no logic beyond its XAML.
 */
using System.Windows.Controls;   


namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>Interaction logic for GroupedLibraryView.xaml</summary>
    public partial class GroupedLibraryView : UserControl
    {
        public GroupedLibraryView()
        {
            // Loads the markup; without it nothing renders.
            this.InitializeComponent();
        }
    }
}
