// Stand-in for the maker's Lanterex.Communication library, which links to a device: lists the USB devices, which are
// here the one in-process device stand-in (DeviceStandIn); no USB bus is scanned.
using System.Collections.Generic;

namespace Lanterex.Communication
{
    public class USBDeviceManager
    {
        /// <summary>The maker's devices on USB: the device stand-in.</summary>
        public IEnumerable<USBSettings> FindOnlyLanterexUSBDevices()
        {
            return new[] { new USBSettings(DeviceStandIn.DeviceName) };
        }
    }
}
