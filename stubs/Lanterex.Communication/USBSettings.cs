// Stand-in for the maker's Lanterex.Communication library, which links to a device: the settings of a USB link to
// the in-process device stand-in (DeviceStandIn); no USB port is opened.
namespace Lanterex.Communication
{
    public class USBSettings
    {
        internal USBSettings(string deviceName)
        {
            DeviceName = deviceName;
        }

        /// <summary>Name of the USB device, as shown in a device list.</summary>
        public string DeviceName { get; private set; }
    }
}
