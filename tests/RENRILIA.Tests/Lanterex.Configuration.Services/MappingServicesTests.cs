/*
 * Feeds NetworkInterfaceMappingService and ModelAssetsMappingService from an IPLinkProSession
 * whose Values, keyed by path, hold the device's answers, and checks what they write into NIC and
 * controller assets. xUnit builds a new instance of the class for each test, so _device starts
 * empty each time and values seeded in one test never leak into another.
 */
using System;
using System.Collections.Generic;
using Lanterex.Configuration.Contracts.Enumeration;
using Lanterex.Configuration.Core.Assets.Controllers;
using Lanterex.Configuration.Services.Services;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using Xunit;

namespace RENRILIA.Tests.Lanterex.Configuration.Services
{
    public class MappingServicesTests
    {
        private readonly IPLinkProSession _device = new IPLinkProSession("127.0.0.3");

        [Fact]
        public void MapNICFillsTheAssetOfANICWithAnAddress()
        {
            _device.Values["/network/nic/1/ipaddress"] = "127.0.0.1";
            _device.Values["/network/nic/1/macaddress"] = "00-05-A6-00-00-01";
            _device.Values["/network/nic/1/dnsservers"] = new List<string> { "127.0.0.1" };
            _device.Values["/network/nic/1/dhcpserver"] = true;
            var lan1 = new NICAsset { NetworkInterfaceNumber = 1 };
            var lan2 = new NICAsset { NetworkInterfaceNumber = 2 };
            var service = new NetworkInterfaceMappingService();

            // NIC 1 has values under /network/nic/1/, so mapping succeeds; NIC 2 has none, so
            // MapNIC returns false and leaves lan2's Address null.
            Assert.True(service.MapNIC(_device, lan1, 300));
            Assert.False(service.MapNIC(_device, lan2, 200));

            Assert.Equal("00-05-A6-00-00-01", lan1.MACAddress);
            // The first entry of the seeded DNS list lands at DNSIPAddress[0].
            Assert.Equal("127.0.0.1", lan1.DNSIPAddress[0]);
            // The boolean stored at dhcpserver becomes the IsDHCPServer flag of the asset's
            // DHCPServer object.
            Assert.True(lan1.DHCPServer.IsDHCPServer);
            Assert.Null(lan2.Address);
        }

        [Fact]
        public void GetLiveSettingsFillsTheControllersLiveSettings()
        {
            // The self-broadcast answer is a single dictionary whose keys supply part number,
            // firmware version, host name and connected interface.
            _device.Values["/device/selfbroadcast"] = new Dictionary<string, object>
            {
                { "PartNumber", "60-1000-01" }, { "Model", "Controller" }, { "Version", "3.01.0012-b004" },
                { "SerialNumber", "A1B2C3" }, { "Hostname", "controller-1" }, { "Interface", "LAN2" }
            };
            _device.Values["/mail/smtp/port"] = 25;
            _device.Values["/network/nic/2/dnsservers"] = new List<string> { "127.0.0.1" };
            var controller = new ControllerAsset();

            new ModelAssetsMappingService().GetLiveSettings(_device, controller, 300);

            Assert.Equal("60-1000-01", controller.LiveSettings.ModelPartNumber);
            // "3.01.0012-b004" splits at the hyphen: the numbers give Version 3.1.12 with their
            // leading zeros dropped, and "b004" becomes the tag.
            Assert.Equal(new Version(3, 1, 12), controller.LiveSettings.FirmwareVersion);
            Assert.Equal("b004", controller.LiveSettings.FirmwareVersionTag);
            Assert.Equal(25, controller.LiveSettings.EmailServerPort);
            Assert.Equal("controller-1", controller.Hostname);
            // "LAN2" in the Interface key gives interface number 2, and the DNS address asserted
            // below is the one seeded under /network/nic/2/, the interface that the self-broadcast
            // names.
            Assert.Equal(2, controller.ConnectedNICInterfaceNumber);
            Assert.Equal("127.0.0.1", controller.LiveSettings.DNSIPAddress);
        }

        [Fact]
        public void GetModelAssetsReturnsTheAnswerOfTheControllersDevice()
        {
            _device.Values["/device/modelassets"] = "{\"Model\":\"Controller\"}";
            var controller = new ControllerAsset();
            // This Lan1 address equals the one _device was created with; GetModelAssets takes only
            // the controller, not a session.
            controller.IPAddresses.Add(new IPAddressAsset { NetworkInterface = NetworkInterfacesEnum.Lan1, Address = "127.0.0.3" });
            controller.LoginCredentials.Add(new LoginCredentialAsset { Name = "admin" });

            // The value stored at /device/modelassets comes back as the same JSON string, not
            // parsed.
            Assert.Equal("{\"Model\":\"Controller\"}", new ModelAssetsMappingService().GetModelAssets(controller, 300));
        }
    }
}
