using System;

namespace RENRILIA.Infrastructure.DevicePart
{
    /// <summary>What is known of a device found on the network: its model and name.</summary>
    public interface IDeviceMetadata
    {
        string Model { get; }

        string Name { get; }

        string PartNumber { get; }
    }

    /// <summary>The device program's busy state: work that keeps the device busy, by owner.</summary>
    public interface IDeviceStatus
    {
        void StartBusyTask(object owner, string message);

        void StopBusyTask(object owner);
    }
}
