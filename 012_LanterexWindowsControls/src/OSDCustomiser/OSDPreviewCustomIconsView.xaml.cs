/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.OSDCustomiser
{
    public partial class OSDPreviewCustomIconsView : UserControl
    {
        #region CONSTRUCTOR

        public OSDPreviewCustomIconsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
