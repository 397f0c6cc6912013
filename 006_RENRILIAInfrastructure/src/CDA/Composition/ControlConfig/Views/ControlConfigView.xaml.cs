/*
 * Code-behind of a WPF user control that only loads its markup.
 */
using System.Windows.Controls;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views
{
    public partial class ControlConfigView : UserControl
    {
        public ControlConfigView()
        {
            InitializeComponent();
        }
    }
}
