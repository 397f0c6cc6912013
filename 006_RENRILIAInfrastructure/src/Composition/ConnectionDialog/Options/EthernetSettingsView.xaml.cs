/*
 * Code-behind for the Ethernet settings view that shows a warning panel near the password while
 * caps lock is on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    /// <summary>
    /// Interaction logic for EthernetSettingsView.xaml
    /// </summary>
    public partial class EthernetSettingsView : UserControl
    {
        public EthernetSettingsView()
        {
            this.InitializeComponent();
            // Checks once on load, since caps lock may already be on before any key is pressed.
            this.Loaded += (s, e) => this.HandleCapsLockToggle();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Capital)
            {
                this.HandleCapsLockToggle();
            }
        }

        private void HandleCapsLockToggle()
        {
            if(Console.CapsLock)
            {
                this.PasswordCapslockPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the panel's layout space, so the form does
                // not shift.
                this.PasswordCapslockPanel.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
