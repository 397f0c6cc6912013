/*
 * Runs GMCommServiceBase's get and set commands against an IPLinkProSession whose Values
 * dictionary, keyed by path, holds the device's values. The set test reads its result back with a
 * later get on the same session, so it also depends on GetGMCommand.
 */
using Lanterex.Communication.Services.Base.Services;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using Xunit;

namespace RENRILIA.Tests.Lanterex.Communication.Services.Base
{
    public class GMCommServiceBaseTests
    {
        [Fact]
        public void GetReturnsTheDevicesReplyAndNullOnTimeOut()
        {
            var session = new IPLinkProSession("127.0.0.2");
            session.Values["/device/name"] = "Controller";
            var service = new GMCommServiceBase();

            var reply = service.GetGMCommand(session, new GMCommand("get", "/device/name"), 2000);

            Assert.False(reply.IsEcho);
            Assert.Equal("Controller", reply.Value);
            // A path with no seeded value gets no answer, so the call returns null once its wait
            // ends; the shorter 200 keeps this case quick.
            Assert.Null(service.GetGMCommand(session, new GMCommand("get", "/device/unknown"), 200));
        }

        [Fact]
        public void SetChangesTheDevicesValue()
        {
            var session = new IPLinkProSession("127.0.0.2");
            var service = new GMCommServiceBase();

            service.SetGMCommand(session, new GMCommand("set", "/device/name", "Renamed"), 2000);

            Assert.Equal("Renamed", service.GetGMCommand(session, new GMCommand("get", "/device/name"), 2000).Value);
        }
    }
}
