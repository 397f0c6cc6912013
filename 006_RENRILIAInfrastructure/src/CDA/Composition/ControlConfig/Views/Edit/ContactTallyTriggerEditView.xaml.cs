/*
 * Code-behind of a WPF user control whose constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views.Edit
{
    public partial class ContactTallyTriggerEditView : UserControl
    {
        public ContactTallyTriggerEditView()
        {
            InitializeComponent();
        }
    }
}
