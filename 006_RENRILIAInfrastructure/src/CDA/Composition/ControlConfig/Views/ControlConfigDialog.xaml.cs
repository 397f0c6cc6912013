/*
 * Code-behind of the configuration window: the constructor loads its markup, and on close it runs
 * the close command of a ControlConfigVM data context.
 */
using System;
using System.Windows;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Views
{
    public partial class ControlConfigDialog : Window
    {
        public ControlConfigDialog()
        {
            InitializeComponent();
        }

        /// <summary>Closing the dialog drops the changes that were not uploaded.</summary>
        protected override void OnClosed(EventArgs e)
        {
            (DataContext as ControlConfigVM)?.CloseCommand.Execute(null);
            // The close command runs before the base handler raises Closed; a data context of
            // another type skips it.
            base.OnClosed(e);
        }
    }
}
