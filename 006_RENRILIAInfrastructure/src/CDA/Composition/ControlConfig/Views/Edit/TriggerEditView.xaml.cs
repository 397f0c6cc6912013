/*
 * Code-behind of a WPF user control that only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.Edit
{
    public partial class TriggerEditView : UserControl
    {
        public TriggerEditView()
        {
            InitializeComponent();
        }
    }
}
