// The device a configuration program would host the control configuration for: its CEC list and map in the device's
// model (stubs/Lanterex.CDA), read from the JSON files the device hands over (here Device/*.json beside the program),
// its CEC switches and its busy state. No hardware behind it.
using Lanterex.CDA.Parameter;
using Lanterex.CDA.Subsystem;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Helpers;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.ViewModels;

namespace ControlConfigHost
{
    public class HostDevice : ViewModelBase, IDeviceStatus
    {
        private string _busyMessage;

        public CECList CECList { get; } = new CECList();
        public BooleanParameter CECCommunication { get; } = new BooleanParameter(true);
        public BooleanParameter CECPulledFromDevice { get; } = new BooleanParameter();

        /// <summary>What the device is busy with, or null.</summary>
        public string BusyMessage
        {
            get { return _busyMessage; }
            private set
            {
                _busyMessage = value;
                RaisePropertyChanged(() => BusyMessage);
            }
        }

        /// <summary>Reads the CEC list, then the CEC map, from the folder; the list tells its views when each is read,
        /// as the device's model does.</summary>
        public bool ReadCEC(string folder)
        {
            if (!CECJsonParser.GetCECListFromJsonFile(folder, CECList)) { return false; }
            CECList.RaiseCECListUpdated();
            if (!CECJsonParser.GetCECMapFromJsonFile(folder, CECList)) { return false; }
            CECList.RaiseCECMapUpdated();
            CECPulledFromDevice.Value = true;
            return true;
        }

        public void StartBusyTask(object owner, string message) => BusyMessage = message;

        public void StopBusyTask(object owner) => BusyMessage = null;
    }
}
