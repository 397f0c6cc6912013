/*
 * WPF user control with no code-behind logic beyond loading XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>Interaction logic for LibraryFilterView.xaml</summary>
    public partial class LibraryFilterView : UserControl
    {
        public LibraryFilterView()
        {
            // Creates the markup's elements; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
