using RENRILIA.Infrastructure.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input; 
     

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>Interaction logic for OutputLibraryView.xaml</summary>
    public partial class OutputLibraryView : UserControl
    {
        public OutputLibraryView()
        {
            InitializeComponent();
        }

        // The outputs selected (several at once) go to the repository, whose common timings follow them.
        private void ListViewConnectedEDID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as RENRILIA.EDIDManager.II.Contracts.IEDIDOutputLibraryVM)?.EDIDData?.OutputSelectionChangedCommand?.Execute(ListViewConnectedEDID.SelectedItems);
        }

        /// <summary>
        ///     Handles <see cref="FrameworkElement.ContextMenuOpeningEvent" /> event on ConnectedList control.
        /// </summary>
        private void ConnectedList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            e.Handled = !ShowContextMenu(e);
        }

        /// <summary>
        ///     Determines if context menu is showing.
        /// </summary>
        private bool ShowContextMenu(ContextMenuEventArgs e)
        {
            if (e.OriginalSource is TextBlock || e.OriginalSource is Image)
            {
                return true;
            }

            return false;
        }

        private void ListViewConnectedEDID_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var lvItem = WPFHelpers.TryFindParent<ListViewItem>((DependencyObject)e.OriginalSource);
            if (lvItem == null)
            {
                e.Handled = true;
            }
        }
    }
}
