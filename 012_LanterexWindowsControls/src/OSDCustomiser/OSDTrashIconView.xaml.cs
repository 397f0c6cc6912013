/*
 * Code-behind for a user control that holds no logic beyond loading its XAML content.
 */
#region Using Directives

using System.Windows.Controls;

#endregion

namespace Lanterex.Windows.Controls.OSDCustomiser
{
    public partial class OSDTrashIconView : UserControl
    {
        #region CONSTRUCTOR

        public OSDTrashIconView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
