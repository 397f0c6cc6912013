/*
 * Code-behind for the favorite EDID list that keeps the selected item scrolled into view: on load,
 * on each selection change and whenever item containers finish generating. The generator handler
 * is attached on Loaded and removed on Unloaded.
 */
namespace RENRILIA.EDIDManager.II.Views
{
    using RENRILIA.EDIDManager.II.Contracts;

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for FavoriteLibraryView.xaml
    /// </summary>
    public partial class FavoriteLibraryView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoriteLibraryView" /> class.
        /// </summary>
        public FavoriteLibraryView()
        {
            this.InitializeComponent();
            this.Unloaded += (s, e) =>
            {
                this.ListViewFavoriteEDID.ItemContainerGenerator.StatusChanged -= this.ItemContainerGenerator_StatusChanged;
            };

            // Scrolls to the current selection right away on load, then subscribes so the
            // selection is scrolled to again after the containers are regenerated.
            this.Loaded += (s, e) =>
            {
                this.ListViewFavoriteEDID.ScrollIntoView(this.ListViewFavoriteEDID.SelectedItem);
                this.ListViewFavoriteEDID.ItemContainerGenerator.StatusChanged += this.ItemContainerGenerator_StatusChanged;
            };
        }

        #endregion Constructors

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // Ignores intermediate generator states and acts only once the containers exist.
            if (this.ListViewFavoriteEDID.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                this.ListViewFavoriteEDID.ScrollIntoView(this.ListViewFavoriteEDID.SelectedItem);
            }
        }

        /// <summary>
        /// Scrolls the selected item into view.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The SelectionChangedEventArgs.</param>
        private void FavoriteEDIDList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ListViewFavoriteEDID.ScrollIntoView(this.ListViewFavoriteEDID.SelectedItem);
        }

        private void ListViewFavoriteEDID_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike the available list, a release over empty space is left unhandled when the
            // list has no items, so it is suppressed only when at least one favorite exists.
            if (Infrastructure.Helpers.WPFHelpers.TryFindParent<ListViewItem>(e.OriginalSource as DependencyObject) == null && this.ListViewFavoriteEDID.Items.Count > 0)
            {
                e.Handled = true;
            }
        }
    }
}
