/*
 * Code-behind of a WPF window that only loads its markup.
 */
using System.Windows;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public partial class ConnectionWindow : Window
    {
        public ConnectionWindow()
        {
            InitializeComponent();
        }
    }
}
