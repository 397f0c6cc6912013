/*
 * Code-behind for a user control that adds no logic of its own beyond loading its XAML.
 */
#region Using Directives

using System.Windows.Controls;

#endregion

namespace Lanterex.Windows.Controls.OSDCustomiser
{
    public partial class OSDAvailableIconsView : UserControl
    {
        #region CONSTRUCTOR

        public OSDAvailableIconsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
