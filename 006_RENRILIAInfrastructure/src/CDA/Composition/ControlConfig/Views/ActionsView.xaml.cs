/*
 * Loads the control's markup and enables its action list only when the caller reports a selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views
{
    public partial class ActionsView : UserControl
    {
        public ActionsView(bool hasSelection)
        {
            InitializeComponent();
            ActionList.IsEnabled = hasSelection;
        }
    }
}
