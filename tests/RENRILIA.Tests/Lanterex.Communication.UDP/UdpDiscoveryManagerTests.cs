/*
 * Tests UdpDiscoveryManager against a loopback UdpClient that acts as the device. The test waits
 * for the discovery request and checks it is the default instruction's message. It then answers
 * with two replies and expects an event only for the one whose PartNumber passes the filter. A
 * second test checks Port.IsAvailable on a port that a socket holds and then releases.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Lanterex.Communication.UDP;
using Lanterex.Communication.UDP.SIS.Instruction;
using Xunit;

namespace RENRILIA.Tests.Lanterex.Communication.UDP
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never compete for
    /// discovery sockets at the same moment.
    /// </summary>
    [Collection("UDP discovery")]
    public class UdpDiscoveryManagerTests
    {
        // App.config's Lanterex.Communication.UDP.BroadcastTarget points the discovery at this test device.
        [Fact]
        public void DiscoveryReportsTheRepliesThatPassTheFilter()
        {
            // The device socket is bound before Connect so the request has a socket to arrive at;
            // a UDP datagram sent to an unbound port is lost.
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 41231)))
            using (var manager = new UdpDiscoveryManager(UdpServiceType.Default, 3000))
            {
                var received = new BlockingCollection<UdpMessageEventArgs>();
                manager.UdpMessageReceived += (s, e) => received.Add(e);
                manager.UpdateFilter(new[] { "60-1000-01" });
                manager.Connect(UdpDiscoveryManager.Network.GetAllNetworkInterfaces());

                // Receive blocks until a datagram arrives, so without this timeout a missing
                // request would hang the test instead of failing it.
                device.Client.ReceiveTimeout = 5000;
                IPEndPoint client = null;
                // Receive fills client with the manager's sending endpoint, so the replies below
                // go back to the socket that sent the request.
                Assert.Equal(new DefaultDiscoveryInstruction().Request.GetMessage(), device.Receive(ref client));
                // The reply with the other part number is sent first: if the filter let it
                // through, it would be taken first and the HostName check would fail.
                foreach (var reply in new[] { "PartNumber=60-2000-01", "PartNumber=60-1000-01\r\nHostName=device-a" })
                    device.Send(Encoding.ASCII.GetBytes(reply), reply.Length, client);

                UdpMessageEventArgs message;
                Assert.True(received.TryTake(out message, 5000));
                Assert.Equal("device-a", message.HostName);
                Assert.Equal("127.0.0.1", message.IpAddress);
                Assert.True(manager.IsBroadcasting);
                manager.Disconnect();
                Assert.False(manager.IsBroadcasting);
                // The filtered-out reply raised no event, so nothing is left once the matching one
                // has been taken.
                Assert.Empty(received);
            }
        }

        [Fact]
        public void PortIsAvailableOnlyWhileNoSocketHoldsIt()
        {
            int port;
            using (var listener = new UdpClient(0))
            {
                // Binding to port 0 lets the system pick a free port, which is read back here.
                port = ((IPEndPoint)listener.Client.LocalEndPoint).Port;
                Assert.False(UdpDiscoveryManager.Port.IsAvailable(port));
            }
            // Disposing the UdpClient releases the port, so the same number is now reported free.
            Assert.True(UdpDiscoveryManager.Port.IsAvailable(port));
        }
    }
}
