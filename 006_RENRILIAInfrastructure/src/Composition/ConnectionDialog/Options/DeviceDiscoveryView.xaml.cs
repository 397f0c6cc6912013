/*
 * Code-behind for the discovery list grid. It takes over sorting for any column whose header
 * starts with "IP", so addresses sort as numbers rather than as text, and lets a Shift-click on a
 * column drop the sorting. It also runs the view model's connect command when a row is
 * double-clicked. The IP comparer reads each row as a tuple of device metadata and connection
 * settings and compares the Ethernet hostnames parsed as Version values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    /// <summary>
    /// Interaction logic for DeviceDiscoveryView.xaml
    /// </summary>
    public partial class DeviceDiscoveryView : UserControl
    {
        public DeviceDiscoveryView()
        {
            InitializeComponent();

            // Removing before adding keeps a single handler if Loaded fires more than once, as it
            // does when the control is taken out of the visual tree and put back.
            Loaded += (s, e) =>
            {
                DiscoveryList.Sorting -= DiscoveryList_Sorting;
                DiscoveryList.Sorting += DiscoveryList_Sorting;
            };
        }

        /// <summary>
        /// Handles column sorting 
        /// Used to also handle sorting by IP which needs to be done 
        /// with a comparer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DiscoveryList_Sorting(object sender, System.Windows.Controls.DataGridSortingEventArgs e)
        {
            IComparer comparer = null;
            DataGridColumn column = e.Column;
            if (column == null
                || column.Header == null)
            {
                return;
            }

            if (column.Header.ToString().StartsWith("IP"))
            {
                // Marking the event handled stops the grid's own text sort for this column.
                e.Handled = true;

                if (Keyboard.IsKeyDown(Key.LeftShift)
                    || Keyboard.IsKeyDown(Key.RightShift))
                {
                    // Clear current sort descriptions
                    DiscoveryList.Items.SortDescriptions.Clear();

                    // Refresh items to display sort
                    DiscoveryList.Items.Refresh();

                    // Cancel the built-in sort
                    e.Handled = true;
                    return;
                }

                // Toggle the sort direction
                ListSortDirection direction = column.SortDirection == ListSortDirection.Ascending
                                                  ? ListSortDirection.Descending
                                                  : ListSortDirection.Ascending;
                column.SortDirection = direction;

                // The cast requires ItemsSource to be an IList, for which WPF's default view is a
                // ListCollectionView; with any other source the cast throws.
                var dataView = (ListCollectionView)CollectionViewSource.GetDefaultView(DiscoveryList.ItemsSource);

                comparer = new IPAddressComparer(direction);

                dataView.CustomSort = comparer;
            }


            //If holding down the shift key, TAKE AWAY SORTING
            if (Keyboard.IsKeyDown(Key.LeftShift)
                || Keyboard.IsKeyDown(Key.RightShift))
            {
                // Clear current sort descriptions
                DiscoveryList.Items.SortDescriptions.Clear();

                // Refresh items to display sort
                DiscoveryList.Items.Refresh();

                // Cancel the built-in sort
                e.Handled = true;
                return;
            }

        }

        private void DiscoveryList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var row = RENRILIA.Infrastructure.Helpers.WPFHelpers.TryFindParent<DataGridRow>(e.OriginalSource as DependencyObject);
            // A double-click outside any row, such as on a header or in empty space, is swallowed;
            // otherwise DataContext must be an IDiscoveryConnectionsVM, and its ConnectToDevice
            // command runs with no parameter.
            if (row == null)
            {
                e.Handled = true;
            }
            else
            {
                ((IDiscoveryConnectionsVM)DataContext).ConnectToDevice.Execute(null);
            }
        }
        private class IPAddressComparer : IComparer
        {
            readonly ListSortDirection Direction;

            public IPAddressComparer(ListSortDirection d)
            {
                Direction = d;
            }
            public int Compare(Object x, Object y)
            {
                var xx = x as Tuple<IDeviceMetadata, IConnectionSettings>;
                var yy = y as Tuple<IDeviceMetadata, IConnectionSettings>;

                // Rows of any other type compare as equal, and so do rows whose settings are not
                // EthernetSettings.
                if (xx == null || yy == null)
                {
                    return 0;
                }

                var xconnectionSettings = xx.Item2 as EthernetSettings;
                var yconnectionSettings = yy.Item2 as EthernetSettings;

                if (xconnectionSettings == null || yconnectionSettings == null)
                {
                    return 0;
                }

                Version xIP = null;
                Version yIP = null;
                if (Version.TryParse(xconnectionSettings.Hostname.Value, out xIP)
                    && Version.TryParse(yconnectionSettings.Hostname.Value, out yIP))
                {
                    if (Direction == ListSortDirection.Ascending)
                    {
                        return xIP.CompareTo(yIP);
                    }

                    // Descending swaps the operands instead of negating the result.
                    return yIP.CompareTo(xIP);
                }

                return 0;
            }
        }
    }
}
