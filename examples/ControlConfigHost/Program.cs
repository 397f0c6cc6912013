// Example host for 006's control configuration and connection dialog: the part a device-configuration program plays.
// It reads the device's CEC list and map into the device's model and shows ControlConfigPresenter's view; Connect shows
// the connection dialog and then the connection settings chosen.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters;
using RENRILIA.Infrastructure.Composition.ConnectionDialog;
using RENRILIA.Infrastructure.ViewModels;

namespace ControlConfigHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var device = new HostDevice();
            var controlConfig = new ControlConfigPresenter(device.CECCommunication, device.CECPulledFromDevice, device.CECList, device);
            device.ReadCEC(Path.Combine(AppContext.BaseDirectory, "Device"));

            var connect = new Button { Content = "Connect...", Padding = new Thickness(8, 2, 8, 2) };
            var connection = new TextBlock { Margin = new Thickness(8, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            connect.Click += (s, e) => connection.Text = ShowConnectionDialog();
            var busy = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            busy.SetBinding(TextBlock.TextProperty, new Binding(nameof(HostDevice.BusyMessage)) { Source = device });
            DockPanel.SetDock(busy, Dock.Right);
            var bar = new DockPanel { Margin = new Thickness(0, 0, 0, 8) };
            bar.Children.Add(busy);
            bar.Children.Add(connect);
            bar.Children.Add(connection);
            DockPanel.SetDock(bar, Dock.Top);
            var content = new DockPanel { Margin = new Thickness(8) };
            content.Children.Add(bar);
            content.Children.Add(controlConfig.View);
            app.Run(new Window { Title = "Control configuration", Width = 900, Height = 600, Content = content });
            controlConfig.Dispose();
        }

        /// <summary>Shows the connection dialog; returns the connection settings chosen, as text.</summary>
        private static string ShowConnectionDialog()
        {
            using (var vm = new HostConnectionDialogVM())
            using (var dialog = new ConnectionDialogPresenter(vm))
            {
                if (dialog.ShowDialog() != true) { return "Not connected"; }
                var settings = (EthernetSettings)dialog.SelectedConnectionSettings;
                return "Connect to " + settings.Hostname.Value + ":" + settings.Port
                    + (string.IsNullOrEmpty(settings.Password) ? string.Empty : " with a password");
            }
        }
    }
}
