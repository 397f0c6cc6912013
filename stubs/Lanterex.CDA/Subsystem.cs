// Stand-in for the maker's Lanterex.CDA device data model: the control configuration of a device
// (contact tallies, triggers, the actions they run) held in memory. "On device" copies stand for
// what the device last confirmed; no device is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using Lanterex.CDA.Core;
using Lanterex.CDA.Parameter;

namespace Lanterex.CDA.Subsystem
{
    public interface ISettingWithOptions
    {
        StringParameter Setting { get; }
        /// <summary>Options by key (as the device names them) with their display text.</summary>
        Dictionary<string, string> SettingOptions { get; set; }
    }

    public interface IContactTallySetting : ISettingWithOptions
    {
        StringParameter SettingOnDevice { get; }
    }

    public class SettingWithOptions : IContactTallySetting
    {
        public StringParameter Setting { get; } = new StringParameter();
        public StringParameter SettingOnDevice { get; } = new StringParameter();
        public Dictionary<string, string> SettingOptions { get; set; } = new Dictionary<string, string>();

        /// <summary>Takes the options and the default setting of another setting.</summary>
        public void SetSettingWithOptions(ISettingWithOptions other)
        {
            SettingOptions = new Dictionary<string, string>(other.SettingOptions);
            Setting.DefaultValue = other.Setting.DefaultValue;
            Setting.SyncValue(other.Setting.Value);
        }

        /// <summary>The key of the option whose text is the current setting.</summary>
        public string GetSettingKey()
        {
            return SettingOptions.FirstOrDefault(o => o.Value == Setting.Value).Key;
        }
    }

    public class Action
    {
        public Action(int index)
        {
            Index = index;
            IsUserDefined.OnModelValueChanged += (s, e) => UpdateUserDefined();
        }

        public int Index { get; private set; }
        public StringParameter ID { get; } = new StringParameter();
        public StringParameter Description { get; } = new StringParameter();
        public StringParameter Category { get; } = new StringParameter();
        public StringParameter Command { get; } = new StringParameter();
        public StringParameter URI { get; } = new StringParameter();
        public IntParameter CommandType { get; } = new IntParameter(0, 0, int.MaxValue, false);
        public IntParameter Delay { get; } = new IntParameter(0, 0, int.MaxValue, false);
        public IntParameter Inactivity { get; } = new IntParameter(0, 0, int.MaxValue, false);
        public SettingWithOptions Port { get; } = new SettingWithOptions();
        public SettingWithOptions Destination { get; } = new SettingWithOptions();
        public BooleanParameter HasInactivity { get; } = new BooleanParameter();
        public BooleanParameter IsInactivity { get; } = new BooleanParameter();
        public BooleanParameter IsTimeDelay { get; } = new BooleanParameter();
        public BooleanParameter IsUserDefined { get; } = new BooleanParameter();
        public BooleanParameter IsCECUserDefined { get; } = new BooleanParameter();
        public BooleanParameter IsRS232UserDefined { get; } = new BooleanParameter();
        public BooleanParameter IsCommandsUserDefined { get; } = new BooleanParameter();

        public void SetCategory(string category)
        {
            Category.SyncValue(category);
            UpdateUserDefined();
        }

        private void UpdateUserDefined()
        {
            bool user = IsUserDefined.Value;
            IsCECUserDefined.SyncValue(user && Category.Value == "CEC");
            IsRS232UserDefined.SyncValue(user && Category.Value == "RS-232");
            IsCommandsUserDefined.SyncValue(user && Category.Value != "CEC" && Category.Value != "RS-232");
        }
    }

    /// <summary>An action placed in a trigger's list, copied from the available action it was made from.</summary>
    public class ConfiguredAction : Action
    {
        public ConfiguredAction(int index, Action actionInAvailable) : base(index)
        {
            ActionInAvailable = actionInAvailable;
            ID.SyncValue(actionInAvailable.ID.Value);
            Description.SyncValue(actionInAvailable.Description.Value);
            SetCategory(actionInAvailable.Category.Value);
            Command.SyncValue(actionInAvailable.Command.Value);
            URI.SyncValue(actionInAvailable.URI.Value);
            CommandType.SyncValue(actionInAvailable.CommandType.Value);
            IsTimeDelay.SyncValue(actionInAvailable.IsTimeDelay.Value);
            IsInactivity.SyncValue(actionInAvailable.IsInactivity.Value);
            IsUserDefined.SyncValue(actionInAvailable.IsUserDefined.Value);
            Port.SetSettingWithOptions(actionInAvailable.Port);
            Destination.SetSettingWithOptions(actionInAvailable.Destination);
        }

        public Action ActionInAvailable { get; private set; }
    }

    public class ConfiguredActionCollection
    {
        public List<ConfiguredAction> SelectedActions { get; } = new List<ConfiguredAction>();
        public List<ConfiguredAction> SelectedActionsOnDevice { get; } = new List<ConfiguredAction>();

        public void AddSelectedAction(ConfiguredAction action) => SelectedActions.Add(action);

        public void RemoveSelectedAction(ConfiguredAction action) => SelectedActions.Remove(action);

        /// <summary>Moves the action at index one place up; id names the action the caller means.</summary>
        public void Moveup(int index, string id) => Swap(index, index - 1, id);

        public void Movedown(int index, string id) => Swap(index, index + 1, id);

        private void Swap(int index, int other, string id)
        {
            if (index < 0 || other < 0 || index >= SelectedActions.Count || other >= SelectedActions.Count) { return; }
            if (SelectedActions[index].ActionInAvailable.ID.Value != id) { return; }
            var item = SelectedActions[index];
            SelectedActions[index] = SelectedActions[other];
            SelectedActions[other] = item;
        }

        /// <summary>The device has taken the selection.</summary>
        public void UpdateSelectedActionsOnDevice()
        {
            SelectedActionsOnDevice.Clear();
            SelectedActionsOnDevice.AddRange(SelectedActions);
        }

        /// <summary>Drops the changes the device has not taken.</summary>
        public void CancelSelectedActions()
        {
            SelectedActions.Clear();
            SelectedActions.AddRange(SelectedActionsOnDevice);
        }
    }

    public interface ITrigger
    {
        int Index { get; }
        StringParameter ID { get; }
        StringParameter Description { get; }
        string TriggerType { get; set; }
        ConfiguredActionCollection SelectedActions { get; }
    }

    public class Trigger : ITrigger
    {
        public Trigger(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
        public StringParameter ID { get; } = new StringParameter();
        public StringParameter Description { get; } = new StringParameter();
        public string TriggerType { get; set; }
        public ConfiguredActionCollection SelectedActions { get; } = new ConfiguredActionCollection();
    }

    public class VideoTrigger : Trigger
    {
        public VideoTrigger(int index) : base(index) { }

        public Trigger VideoPresent { get; set; }
        public Trigger VideoNotPresent { get; set; }
    }

    public interface IContactTally : ITrigger
    {
        StringParameter ContactTallyID { get; }
        BooleanParameter NoneMode { get; }
        BooleanParameter InputGroupMode { get; }
        BooleanParameter GroupSwitchMode { get; }
        BooleanParameter ToggleSwitchMode { get; }
        BooleanParameter SingleSwitchMode { get; }
        BooleanParameter HDMIPassthru { get; }
        BooleanParameter HDMIWindow { get; }
        BooleanParameter ContactInput { get; }
        SettingWithOptions Mode { get; }
        SettingWithOptions RepeatRate { get; }
        SettingWithOptions AVMuteMode { get; }
        ConfiguredActionCollection SelectedActionsOn { get; }
        ConfiguredActionCollection SelectedActionsOff { get; }
        void UpdateSettingOnDevice();
        void CancelSettingOnDevice();
    }

    public class ContactTally : Trigger, IContactTally
    {
        private readonly Dictionary<string, BooleanParameter> _modes;

        public ContactTally(int index) : base(index)
        {
            _modes = new Dictionary<string, BooleanParameter>
            {
                { "none", NoneMode }, { "input-group", InputGroupMode }, { "group-switch", GroupSwitchMode },
                { "toggle-switch", ToggleSwitchMode }, { "single-switch", SingleSwitchMode },
                { "hdmi-passthru", HDMIPassthru }, { "hdmi-window", HDMIWindow }, { "contact-input", ContactInput }
            };
            Mode.Setting.OnModelValueChanged += (s, e) => UpdateInputGroup();
        }

        public StringParameter ContactTallyID { get; } = new StringParameter();
        public BooleanParameter NoneMode { get; } = new BooleanParameter();
        public BooleanParameter InputGroupMode { get; } = new BooleanParameter();
        public BooleanParameter GroupSwitchMode { get; } = new BooleanParameter();
        public BooleanParameter ToggleSwitchMode { get; } = new BooleanParameter();
        public BooleanParameter SingleSwitchMode { get; } = new BooleanParameter();
        public BooleanParameter HDMIPassthru { get; } = new BooleanParameter();
        public BooleanParameter HDMIWindow { get; } = new BooleanParameter();
        public BooleanParameter ContactInput { get; } = new BooleanParameter();
        public SettingWithOptions Mode { get; } = new SettingWithOptions();
        public SettingWithOptions RepeatRate { get; } = new SettingWithOptions();
        public SettingWithOptions AVMuteMode { get; } = new SettingWithOptions();
        public ConfiguredActionCollection SelectedActionsOn { get; } = new ConfiguredActionCollection();
        public ConfiguredActionCollection SelectedActionsOff { get; } = new ConfiguredActionCollection();

        /// <summary>Puts the mode to its first option ("none" where offered).</summary>
        public void SetToDefault()
        {
            var key = Mode.SettingOptions.ContainsKey("none") ? "none" : Mode.SettingOptions.Keys.FirstOrDefault();
            if (key == null) { return; }
            UpdateMode(Mode.SettingOptions[key]);
            Mode.SettingOnDevice.SyncValue(Mode.Setting.Value);
        }

        /// <summary>Sets the mode by its display text and the mode flags that follow from it.</summary>
        public void UpdateMode(string mode)
        {
            Mode.Setting.SyncValue(mode);
            UpdateInputGroup();
        }

        /// <summary>Sets the mode flags from the current mode.</summary>
        public void UpdateInputGroup()
        {
            var key = Mode.GetSettingKey();
            foreach (var mode in _modes)
            {
                mode.Value.SyncValue(mode.Key == key);
            }
        }

        public void UpdateSettingOnDevice()
        {
            Mode.SettingOnDevice.SyncValue(Mode.Setting.Value);
            RepeatRate.SettingOnDevice.SyncValue(RepeatRate.Setting.Value);
            AVMuteMode.SettingOnDevice.SyncValue(AVMuteMode.Setting.Value);
            SelectedActionsOn.UpdateSelectedActionsOnDevice();
            SelectedActionsOff.UpdateSelectedActionsOnDevice();
        }

        public void CancelSettingOnDevice()
        {
            UpdateMode(Mode.SettingOnDevice.Value);
            RepeatRate.Setting.SyncValue(RepeatRate.SettingOnDevice.Value);
            AVMuteMode.Setting.SyncValue(AVMuteMode.SettingOnDevice.Value);
            SelectedActionsOn.CancelSelectedActions();
            SelectedActionsOff.CancelSelectedActions();
        }
    }

    public interface ICECList
    {
        SettingWithOptions Port { get; }
        SettingWithOptions RS232Port { get; }
        SettingWithOptions Destination { get; }
        Dictionary<string, string> AVMuteModeOptions { get; }
        Dictionary<string, string> ModeOptions { get; }
        Dictionary<string, string> RepeatRateOptions { get; }
        /// <summary>The triggers that get actions of their own, by ID.</summary>
        Dictionary<string, Trigger> Triggers { get; }
        /// <summary>The triggers as the device's CEC map names them, by ID.</summary>
        Dictionary<string, Trigger> DeviceTriggers { get; }
        IEnumerable<ContactTally> InputGroup { get; }
        /// <summary>The available actions by category.</summary>
        Dictionary<string, List<Action>> AvailableActions { get; }
        Dictionary<string, Action> IDActions { get; }
        DeviceCommand UploadSettingsCommand { get; }
        event EventHandler CECListUpdated;
        event EventHandler CECMapUpdated;
        void AddTrigger(string id, Trigger trigger);
        void AddCECTrigger(string id, Trigger trigger);
        void AddAvailableAction(Action action);
    }

    /// <summary>A device's CEC list held in memory; the upload is taken at once.</summary>
    public class CECList : ICECList
    {
        public CECList()
        {
            UploadSettingsCommand = new DeviceCommand(() => true);
        }

        public SettingWithOptions Port { get; } = new SettingWithOptions();
        public SettingWithOptions RS232Port { get; } = new SettingWithOptions();
        public SettingWithOptions Destination { get; } = new SettingWithOptions();
        public Dictionary<string, string> AVMuteModeOptions { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> ModeOptions { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> RepeatRateOptions { get; } = new Dictionary<string, string>();
        public Dictionary<string, Trigger> Triggers { get; } = new Dictionary<string, Trigger>();
        public Dictionary<string, Trigger> DeviceTriggers { get; } = new Dictionary<string, Trigger>();
        public IEnumerable<ContactTally> InputGroup => DeviceTriggers.Values.OfType<ContactTally>().Where(c => c.InputGroupMode.Value);
        public Dictionary<string, List<Action>> AvailableActions { get; } = new Dictionary<string, List<Action>>();
        public Dictionary<string, Action> IDActions { get; } = new Dictionary<string, Action>();
        public DeviceCommand UploadSettingsCommand { get; private set; }

        public event EventHandler CECListUpdated;
        public event EventHandler CECMapUpdated;

        public void AddTrigger(string id, Trigger trigger) => Triggers[id] = trigger;

        public void AddCECTrigger(string id, Trigger trigger) => DeviceTriggers[id] = trigger;

        public void AddAvailableAction(Action action)
        {
            var category = action.Category.Value ?? string.Empty;
            if (!AvailableActions.ContainsKey(category)) { AvailableActions[category] = new List<Action>(); }
            AvailableActions[category].Add(action);
            IDActions[action.ID.Value] = action;
        }

        /// <summary>The CEC list has been read: its triggers and available actions are there to show.</summary>
        public void RaiseCECListUpdated() => CECListUpdated?.Invoke(this, EventArgs.Empty);

        /// <summary>The CEC map has been read: the triggers hold the actions the device runs.</summary>
        public void RaiseCECMapUpdated() => CECMapUpdated?.Invoke(this, EventArgs.Empty);
    }
}
