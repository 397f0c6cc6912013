using System;
using System.Windows.Controls;
using System.Windows;
   
namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>
    /// Interaction logic for CommonTimingsView.xaml
    /// </summary>
    public partial class CommonTimingsView : UserControl
    {
        public CommonTimingsView()
        {
            InitializeComponent();
        }

        /// <summary>Handles the OnLayoutUpdated event of the CommonTimingsListView control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CommonTimingsListView_OnLayoutUpdated(object sender, EventArgs e)
        {
            this.CommonTimingsTextBlock.Visibility = this.CommonTimingsListView.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
