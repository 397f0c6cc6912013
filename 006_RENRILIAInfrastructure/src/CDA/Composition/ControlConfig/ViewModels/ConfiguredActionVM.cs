namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using RENRILIA.Infrastructure.Conditions;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Presenters;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;
    using Lanterex.CDA.Subsystem;

    /// <summary>
    /// An action placed in a trigger's list: the available action it was made from, the values the user
    /// gave it (command, port, destination, delay), its context menu, and the dialog that edits it.
    /// </summary>
    public class ConfiguredActionVM : ActionVM
    {
        private ActionVM _actionInAvailable;
        private string[] _savedProperties;

        public ConfiguredActionVM(ConfiguredAction action)
            : base(action)
        {
            DeviceAction = action;
            Command = Disposable(new StringParameterVM(action.Command));
            Delay = Disposable(new IntParameterVM(action.Delay));
            Inactivity = Disposable(new IntParameterVM(action.Inactivity));
            HasInactivity = Disposable(new BooleanParameterVM(action.HasInactivity));
            ActionMenu = Disposable(new ActionMenuVM());
            ActionMenu.EditAction.EnableConditions.AddCondition(new ConditionDelegate(() =>
                ActionInAvailable != null && ActionInAvailable.IsUserDefined.Value && !ActionInAvailable.IsTimeDelay.Value));
            OkCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(p => Dialog?.CloseDialog(true)) };
            CancelCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(p => Dialog?.CloseDialog(false)) };
        }

        public new ConfiguredAction DeviceAction { get; private set; }

        public StringParameterVM Command { get; private set; }

        /// <summary>The wait of a time-delay action, in seconds.</summary>
        public IntParameterVM Delay { get; private set; }

        public IntParameterVM Inactivity { get; private set; }

        public BooleanParameterVM HasInactivity { get; private set; }

        public ActionMenuVM ActionMenu { get; private set; }

        /// <summary>The dialog that edits this action while it is open.</summary>
        public DialogPresenterBase Dialog { get; set; }

        public CommandControl OkCommand { get; private set; }

        public CommandControl CancelCommand { get; private set; }

        public ActionVM ActionInAvailable
        {
            get { return _actionInAvailable; }
            set
            {
                if (_actionInAvailable != value)
                {
                    _actionInAvailable = value;
                    RaisePropertyChanged(() => ActionInAvailable);
                    ActionMenu.EditAction.EnableConditions.RaiseConditionsChanged();
                }
            }
        }

        /// <summary>Keeps the values the user gave, to go back to them when an edit is cancelled.</summary>
        public void SaveProperties()
        {
            _savedProperties = new[] { Description.Value, Command.Value, Port.Setting.Value, Destination.Setting.Value };
        }

        /// <summary>Goes back to the values kept by the last SaveProperties.</summary>
        public void RestoreProperties()
        {
            if (_savedProperties == null) { return; }
            Description.Value = _savedProperties[0];
            Command.Value = _savedProperties[1];
            Port.Setting.Value = _savedProperties[2];
            Destination.Setting.Value = _savedProperties[3];
        }

        /// <summary>Opens the action's dialog; keeps the edit when accepted, goes back when cancelled.</summary>
        public void Edit()
        {
            if (ActionInAvailable == null) { return; }
            var dialog = ActionInAvailable.GetPresenter(this);
            Dialog = dialog;
            var result = dialog.ShowDialog();
            Dialog = null;
            if (result == true)
            {
                SaveProperties();
            }
            else
            {
                RestoreProperties();
            }
        }
    }
}
