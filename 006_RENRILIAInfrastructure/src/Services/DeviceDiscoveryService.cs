using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Lanterex.Communication.UDP;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.EventArguments;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>
    /// Finds devices over UDP discovery on all the machine's networks (the services whose ports the discovery
    /// option checks) and reports each reply as a device with the Ethernet settings of its address. It keeps the
    /// devices found since discovery last started, each once, unless a handler cleared AddToCollection.
    /// </summary>
    public class DeviceDiscoveryService : IDeviceDiscoveryService
    {
        private readonly UdpDiscoveryManager _manager =
            new UdpDiscoveryManager(UdpServiceType.Default | UdpServiceType.ICRON | UdpServiceType.GCPro);

        public DeviceDiscoveryService()
        {
            _manager.UdpMessageReceived += (s, e) =>
            {
                var found = new DeviceDiscoveredEventArgs(
                    new DeviceMetadata(e.ModelName, e.HostName, e.PartNumber),
                    new EthernetSettings { DnsPoint = new DnsEndPoint(e.IpAddress, EthernetSettings.DefaultPort) });
                OnDeviceDiscovered?.Invoke(this, found);
                if (found.AddToCollection)
                {
                    // A device answers each broadcast: it is listed once, by its address.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (!DiscoveredDevices.Any(d => ((EthernetSettings)d.Item2).Hostname.Value == e.IpAddress))
                        {
                            DiscoveredDevices.Add(Tuple.Create(found.Device, found.ConnectionSettings));
                        }
                    });
                }
            };
        }

        public event EventHandler<DeviceDiscoveredEventArgs> OnDeviceDiscovered;

        public ObservableCollection<Tuple<IDeviceMetadata, IConnectionSettings>> DiscoveredDevices { get; } =
            new ObservableCollection<Tuple<IDeviceMetadata, IConnectionSettings>>();

        public bool IsBroadcasting => _manager.IsBroadcasting;

        public void DiscoveryFilter(IEnumerable<string> partNumbers)
        {
            _manager.UpdateFilter(partNumbers);
        }

        public void StartDiscovery(bool startAutomatically)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(DiscoveredDevices.Clear);
            _manager.Connect(UdpDiscoveryManager.Network.GetAllNetworkInterfaces());
            if (startAutomatically)
            {
                _manager.Resume();
            }
            else
            {
                _manager.Pause();
            }
        }

        public void StopDiscovery()
        {
            _manager.Disconnect();
        }

        private class DeviceMetadata : IDeviceMetadata
        {
            public DeviceMetadata(string model, string name, string partNumber)
            {
                Model = model;
                Name = name;
                PartNumber = partNumber;
            }

            public string Model { get; private set; }

            public string Name { get; private set; }

            public string PartNumber { get; private set; }
        }
    }
}
