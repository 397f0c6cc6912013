using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.EventArguments;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>Finds devices on the network; the discovery option adds DeviceDiscoveryService where the program added none.</summary>
    public interface IDeviceDiscoveryService
    {
        event EventHandler<DeviceDiscoveredEventArgs> OnDeviceDiscovered;

        bool IsBroadcasting { get; }

        /// <summary>The devices found, as the discovery list shows them.</summary>
        ObservableCollection<Tuple<IDeviceMetadata, IConnectionSettings>> DiscoveredDevices { get; }

        /// <summary>Only devices with these part numbers are reported.</summary>
        void DiscoveryFilter(IEnumerable<string> partNumbers);

        /// <summary>Starts listening; with startAutomatically it also broadcasts the discovery request.</summary>
        void StartDiscovery(bool startAutomatically);

        void StopDiscovery();
    }

    /// <summary>A host address used before, as the connection dialog lists it.</summary>
    public class MostRecentHostAddress
    {
        public MostRecentHostAddress(string hostAddress)
        {
            HostAddress = hostAddress;
        }

        public string HostAddress { get; private set; }

        public override string ToString()
        {
            return HostAddress;
        }
    }
}
