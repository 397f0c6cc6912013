/*
 * Code-behind of a WPF window that only loads its markup.
 */
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.UserDefined
{
    public partial class CECDialog : Window
    {
        public CECDialog()
        {
            InitializeComponent();
        }
    }
}
