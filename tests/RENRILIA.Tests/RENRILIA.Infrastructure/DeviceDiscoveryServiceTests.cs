/*
 * Uses a loopback UdpClient as a device to check DeviceDiscoveryService. After StartDiscovery, the
 * device receives a discovery packet and replies with key=value text, and the service must raise
 * OnDeviceDiscovered with the parsed model and Ethernet settings for the sender's address. Events
 * go into a BlockingCollection so the test can wait for them with timeouts. After StopDiscovery, a
 * second reply must raise no event within half a second.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using RENRILIA.Infrastructure.EventArguments;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using Xunit;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    // Shares the discovery ports and the test device's port with the UDP discovery tests.
    [Collection("UDP discovery")]
    public class DeviceDiscoveryServiceTests
    {
        // App.config's Lanterex.Communication.UDP.BroadcastTarget points the discovery at this test device.
        [Fact]
        public void StartDiscoveryReportsTheDeviceAtItsAddressUntilStopped()
        {
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 41231)))
            {
                var service = new DeviceDiscoveryService();
                var found = new BlockingCollection<DeviceDiscoveredEventArgs>();
                service.OnDeviceDiscovered += (s, e) => found.Add(e);
                service.StartDiscovery(true);

                // If no discovery packet arrives within five seconds, Receive throws and the test
                // fails instead of hanging.
                device.Client.ReceiveTimeout = 5000;
                IPEndPoint client = null;
                device.Receive(ref client);
                var reply = Encoding.ASCII.GetBytes("PartNumber=60-1000-01\r\nModelName=Model A");
                device.Send(reply, reply.Length, client);

                DeviceDiscoveredEventArgs discovered;
                Assert.True(found.TryTake(out discovered, 5000));
                Assert.Equal("Model A", discovered.Device.Model);
                Assert.Equal("127.0.0.1", ((EthernetSettings)discovered.ConnectionSettings).Hostname.Value);

                service.StopDiscovery();
                Assert.False(service.IsBroadcasting);
                // client is still the service's endpoint from the first receive, so this reply
                // goes to the same socket after discovery has stopped.
                device.Send(reply, reply.Length, client);
                Assert.False(found.TryTake(out discovered, 500));
            }
        }
    }
}
