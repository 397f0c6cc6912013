/*
 * Code-behind for a user control with no behaviour of its own; its content comes from XAML.
 */
#region Using Directives

using System.Windows.Controls;

#endregion

namespace Lanterex.Windows.Controls.OSDCustomiser
{
    /// <summary>
    /// Interaction logic for OSDCurrentIconsView.xaml
    /// </summary>
    public partial class OSDCurrentIconsView : UserControl
    {
        public OSDCurrentIconsView()
        {
            // Builds the control tree declared in the XAML.
            InitializeComponent();
        }
    }
}
