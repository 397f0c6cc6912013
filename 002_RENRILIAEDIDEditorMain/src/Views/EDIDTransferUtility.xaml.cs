using System.Windows;
using RENRILIA.EDIDEditor.Main.ViewModels;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The EDID transfer dialog; DataContext is EDIDTransferUtilityVM.
    /// </summary>
    public partial class EDIDTransferUtility : Window
    {
        public EDIDTransferUtility()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox can't be bound: hands the typed password to the view model.
        /// </summary>
        private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as EDIDTransferUtilityVM;
            if (viewModel != null)
            {
                viewModel.Password = PasswordInput.Password;
            }
        }
    }
}
