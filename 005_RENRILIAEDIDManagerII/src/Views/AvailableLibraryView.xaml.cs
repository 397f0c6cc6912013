/*
 * Code-behind for a list of available EDID files that keeps the selected entry scrolled into view
 * and swaps the list for an empty-state label when there are no items. Handlers for layout updates
 * and for item-container generation are attached on Loaded and detached on Unloaded. When items
 * are added, the last added file becomes the view model's selected available file. That selection
 * is then scrolled to again once containers have been generated.
 */
namespace RENRILIA.EDIDManager.II.Views
{
    using RENRILIA.EDIDManager.II.Contracts;

    using System;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for AvailableLibraryView.xaml
    /// </summary>
    public partial class AvailableLibraryView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailableLibraryView" /> class.
        /// </summary>
        public AvailableLibraryView()
        {
            this.InitializeComponent();
            // Detaching on Unloaded and attaching on Loaded keeps exactly one subscription per
            // load cycle, so a control that is unloaded and reloaded never runs the handlers
            // twice.
            this.Unloaded += (s, e) =>
            {
                this.ListViewAvailableEDID.LayoutUpdated -= this.ListViewAvailableEDID_LayoutUpdated;
                this.ListViewAvailableEDID.ItemContainerGenerator.StatusChanged -= this.ItemContainerGenerator_StatusChanged;
            };

            this.Loaded += (s, e) =>
            {
                this.ListViewAvailableEDID.LayoutUpdated += this.ListViewAvailableEDID_LayoutUpdated;
                this.ListViewAvailableEDID.ItemContainerGenerator.StatusChanged += this.ItemContainerGenerator_StatusChanged;
            };
        }
        #endregion Constructors

        private void AvailableEDIDFilter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reads the view model from DataContext each time, so it follows any DataContext
            // change; if it is not an IEDIDAvailableLibraryVM, nothing happens.
            IEDIDAvailableLibraryVM availableLibraryVM = this.DataContext as IEDIDAvailableLibraryVM;
            // Acts only on Add notifications with at least one new item, and only when a file is
            // already selected, so an empty selection is never filled automatically.
            if (this.ListViewAvailableEDID != null && availableLibraryVM != null && availableLibraryVM.EDIDData != null
                && availableLibraryVM.EDIDData.SelectedAvailableEDIDFile != null && e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
            {
                // With a batch of new items [A, B, C], C becomes the selected file; if C is not an
                // IEDIDFileVM, the selection is left unchanged.
                IEDIDFileVM lastEDIDFile = e.NewItems[e.NewItems.Count - 1] as IEDIDFileVM;

                if (lastEDIDFile != null)
                {

                    availableLibraryVM.EDIDData.SelectedAvailableEDIDFile = lastEDIDFile;
                    this.ListViewAvailableEDID.ScrollIntoView(( lastEDIDFile ));
                }
            }

            availableLibraryVM = null;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            IEDIDAvailableLibraryVM availableLibraryVM = this.DataContext as IEDIDAvailableLibraryVM;
            // Scrolls only after the generator reports ContainersGenerated, so the selected file
            // is brought into view once the list's item containers have been built.
            if (this.ListViewAvailableEDID != null && availableLibraryVM != null && availableLibraryVM.EDIDData != null &&
                availableLibraryVM.EDIDData.SelectedAvailableEDIDFile != null && this.ListViewAvailableEDID.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                this.ListViewAvailableEDID.ScrollIntoView(availableLibraryVM.EDIDData.SelectedAvailableEDIDFile);
            }

            availableLibraryVM = null;
        }

        private void ListViewAvailableEDID_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass. With no items the list is hidden, and the label shows
            // only if the control is at least 80 units tall. For example, at ActualHeight 60 both
            // the list and the label stay hidden.
            if (this.ListViewAvailableEDID.Items.Count == 0)
            {
                this.ListViewAvailableEDID.Visibility = Visibility.Hidden;
                if (this.ActualHeight >= 80d)
                {
                    this.EmptyListViewAvailableEDIDLabel.Visibility = Visibility.Visible;
                    return;
                }
                this.EmptyListViewAvailableEDIDLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ListViewAvailableEDID.Visibility = Visibility.Visible;
                this.EmptyListViewAvailableEDIDLabel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Scrolls the selected item into view.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The SelectionChangedEventArgs.</param>
        private void AvailableList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ListViewAvailableEDID.ScrollIntoView(this.ListViewAvailableEDID.SelectedItem);
        }

        private void ListViewAvailableEDID_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-button release that did not land inside a ListViewItem is marked handled,
            // which stops further handling of the release over empty list space.
            if (Infrastructure.Helpers.WPFHelpers.TryFindParent<ListViewItem>(e.OriginalSource as DependencyObject) == null)
            {
                e.Handled = true;
            }
        }
    }
}
