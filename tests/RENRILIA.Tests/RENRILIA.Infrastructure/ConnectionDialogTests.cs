/*
 * Runs the example host's connection dialog against a fake device: a UdpClient on loopback port
 * 41231 receives the discovery broadcast and answers with key=value lines. The dialog's last
 * option, the discovery view model, should then list exactly one device. Running ConnectToDevice
 * does nothing until that device is selected; after selection it raises OnItemSelected with
 * Ethernet settings for the replying address. Closing the dialog must stop broadcasting.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ControlConfigHost;
using RENRILIA.Infrastructure.Composition.ConnectionDialog;
using RENRILIA.Infrastructure.Composition.ConnectionDialog.Options;
using RENRILIA.Infrastructure.ViewModels;
using Xunit;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    // Shares the discovery ports and the test device's port with the UDP discovery tests.
    [Collection("UDP discovery")]
    public class ConnectionDialogTests
    {
        // App.config's Lanterex.Communication.UDP.BroadcastTarget points the discovery at this test device.
        [Fact]
        public void TheExampleDialogListsTheDeviceDiscoveryFindsAndConnectsToItOnceSelected()
        {
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 41231)))
            using (var dialog = new HostConnectionDialogVM())
            {
                IConnectionSettings chosen = null;
                dialog.OnItemSelected += (s, e) => chosen = e.SelectedConnectionSettings;
                var discovery = (DiscoveryConnectionsVM)dialog.ConnectionSettingsOptions.Last().Presenter.ViewModel;
                var found = discovery.DiscoveryService.DiscoveredDevices;

                // With no broadcast within five seconds, Receive throws a SocketException and the
                // test fails instead of waiting forever.
                device.Client.ReceiveTimeout = 5000;
                // CRLF-separated key=value lines; ModelName and HostName are expected to become
                // the listed device's Model and Name.
                var reply = Encoding.ASCII.GetBytes("PartNumber=60-1000-01\r\nModelName=Model A\r\nHostName=device-a");
                // Each round answers one broadcast and waits up to a second for the list to fill.
                // The loop ends once a device is listed, or after five rounds.
                for (int i = 0; i < 5 && found.Count == 0; i++)
                {
                    IPEndPoint client = null;
                    device.Receive(ref client);
                    device.Send(reply, reply.Length, client);
                    SpinWait.SpinUntil(() => found.Count > 0, 1000);
                }
                var listed = Assert.Single(found);
                Assert.Equal("Model A", listed.Item1.Model);
                Assert.Equal("device-a", listed.Item1.Name);

                discovery.ConnectToDevice.Execute(null); // nothing selected yet: nothing to connect to
                Assert.Null(chosen);
                discovery.SelectedConnection = listed;
                discovery.ConnectToDevice.Execute(null);
                // The hostname is taken from the reply's source, the loopback address.
                Assert.Equal("127.0.0.1", ((EthernetSettings)chosen).Hostname.Value);
                dialog.OnClosingDialog();
                Assert.False(discovery.DiscoveryService.IsBroadcasting);
            }
        }
    }
}
