/*
 * Code-behind of a WPF window whose constructor only loads its markup.
 */
using System.Windows;

namespace RENRILIA.Infrastructure.Composition.ResetConfirmationDialog
{
    public partial class ResetConfirmationDialogWindow : Window
    {
        public ResetConfirmationDialogWindow()
        {
            InitializeComponent();
        }
    }
}
