/*
 * Code-behind of a WPF window that only loads its markup.
 */
using System.Windows;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.UserDefined
{
    public partial class RS232Dialog : Window
    {
        public RS232Dialog()
        {
            InitializeComponent();
        }
    }
}
