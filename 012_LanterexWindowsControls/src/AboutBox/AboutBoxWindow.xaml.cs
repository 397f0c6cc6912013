/*
 * The About dialog over an AboutBoxViewModel: name, version, part number and copyright; Licenses
 * lists the view model's licenses (each opens its document), Details lists the loaded assemblies
 * and their versions. Closing runs the view model's Cleanup.
 */
namespace Lanterex.Windows.Controls.AboutBox
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;

    public partial class AboutBoxWindow : Window
    {
        public AboutBoxWindow()
        {
            InitializeComponent();
            // The licences are read each time the data context changes rather than once here,
            // because the view model can be set or replaced after construction.
            DataContextChanged += (s, e) => ShowLicenses();
            // Cleanup runs only if the data context implements ICleanup; otherwise closing does
            // nothing extra.
            Closed += (s, e) => (DataContext as ICleanup)?.Cleanup();
        }

        private void ShowLicenses()
        {
            var viewModel = DataContext as AboutBoxViewModel;
            LicensesList.ItemsSource = viewModel == null ? null : viewModel.Licenses;
            // When a view model is set, its Licenses must not be null, or Any throws.
            LicensesButton.Visibility = viewModel != null && viewModel.Licenses.Any() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Licenses_Click(object sender, RoutedEventArgs e)
        {
            LicensesPanel.Visibility = LicensesPanel.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void License_Click(object sender, RoutedEventArgs e)
        {
            // Each link's data context is the LicensePart of its row; any other data context is
            // ignored.
            var part = ((Hyperlink)sender).DataContext as LicensePart;
            if (part != null)
                part.Open();
        }

        private void Details_Click(object sender, RoutedEventArgs e)
        {
            // The assembly list is built on the first click and then reused, so assemblies loaded
            // later do not appear.
            if (DetailsList.ItemsSource == null)
            {
                DetailsList.ItemsSource = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetName())
                    .OrderBy(n => n.Name)
                    .Select(n => string.Format("{0} {1}", n.Name, n.Version))
                    .ToList();
            }

            // Each click shows or hides the list.
            DetailsList.Visibility = DetailsList.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
