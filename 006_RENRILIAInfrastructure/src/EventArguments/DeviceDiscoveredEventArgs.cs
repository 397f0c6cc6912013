using System;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.EventArguments
{
    /// <summary>A device was found; a handler clears AddToCollection to leave it out of the list.</summary>
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public DeviceDiscoveredEventArgs(IDeviceMetadata device, IConnectionSettings connectionSettings)
        {
            Device = device;
            ConnectionSettings = connectionSettings;
            AddToCollection = true;
        }

        public IDeviceMetadata Device { get; private set; }

        public IConnectionSettings ConnectionSettings { get; private set; }

        public bool AddToCollection { get; set; }
    }
}
