/*
 * Connects a contact tally device model to the configuration UI. It wraps each device member in a
 * parameter view model: eight boolean mode flags, an ID string, three ContactTallySettingVM
 * settings that hold a list of options and a chosen value, and two ordered action lists, one run
 * when the contact toggles on and one when it toggles off. The constructor builds these wrappers
 * before it subscribes to their change events, because every handler reads them directly. Changes
 * to mode flags feed back into the view: HDMI window, HDMI passthru and None decide IsVisible,
 * while group switch and single switch rewrite the AV mute and repeat rate settings. Add, remove
 * and move requests edit the device-side action list first and then mirror the change in the view
 * model list. Every wrapper property shares one setter pattern with a cancellable changing step
 * and weak changing and changed events.
 */
namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using Control;
    using Lanterex.CDA.Subsystem;
    using Lanterex.Windows.Resources.Properties;
    using RENRILIA.Infrastructure.Helpers;
    using Infrastructure.ViewModels;
    using Infrastructure.ViewModels.ParametersVM;
    using Snippets;
    using System;
    using System.Linq;

    /// <summary>
    /// Represents a view model that handles the display and editing
    /// of the device's contact tally.
    /// </summary>
    [SnippetPropVM(propertyName = "NoneMode", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "InputGroupMode", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "GroupSwitchMode", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "ToggleSwitchMode", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "ContactInput", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "HDMIWindow", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "HDMIPassthru", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "SingleSwitchMode", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "ContactTallyID", type = "StringParameterVM")]
    [SnippetPropVM(propertyName = "Mode", type = "ContactTallySettingVM")]
    [SnippetPropVM(propertyName = "RepeatRate", type = "ContactTallySettingVM")]
    [SnippetPropVM(propertyName = "AVMuteMode", type = "ContactTallySettingVM")]
    [SnippetPropVM(propertyName = "ActionCollectionToggleOn", type = "ConfiguredActionCollectionVM")]
    [SnippetPropVM(propertyName = "ActionCollectionToggleOff", type = "ConfiguredActionCollectionVM")]
    public class ContactTallyVM : TriggerVM
    {
        #region Fields

        /// <summary>
        /// Each wrapped parameter has a backing field and two private delegate fields. The Changing
        /// delegate runs before a new wrapper is stored and can cancel the store. The Changed
        /// delegate runs after it. Both are filled only through the matching Weak event accessors
        /// in the Parameter Properties region.
        /// </summary>
        private BooleanParameterVM _NoneMode;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _NoneModeChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _NoneModeChanged;
        private BooleanParameterVM _InputGroupMode;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _InputGroupModeChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _InputGroupModeChanged;
        private BooleanParameterVM _GroupSwitchMode;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _GroupSwitchModeChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _GroupSwitchModeChanged;
        private BooleanParameterVM _ToggleSwitchMode;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _ToggleSwitchModeChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _ToggleSwitchModeChanged;
        private BooleanParameterVM _ContactInput;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _ContactInputChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _ContactInputChanged;
        private BooleanParameterVM _HDMIWindow;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _HDMIWindowChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _HDMIWindowChanged;
        private BooleanParameterVM _HDMIPassthru;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _HDMIPassthruChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _HDMIPassthruChanged;
        private BooleanParameterVM _SingleSwitchMode;
        private EventHandler<PropertyChangingArgs<BooleanParameterVM>> _SingleSwitchModeChanging;
        private EventHandler<PropertyChangedArgs<BooleanParameterVM>> _SingleSwitchModeChanged;
        private StringParameterVM _ContactTallyID;
        private EventHandler<PropertyChangingArgs<StringParameterVM>> _ContactTallyIDChanging;
        private EventHandler<PropertyChangedArgs<StringParameterVM>> _ContactTallyIDChanged;
        private ContactTallySettingVM _Mode;
        private EventHandler<PropertyChangingArgs<ContactTallySettingVM>> _ModeChanging;
        private EventHandler<PropertyChangedArgs<ContactTallySettingVM>> _ModeChanged;
        private ContactTallySettingVM _RepeatRate;
        private EventHandler<PropertyChangingArgs<ContactTallySettingVM>> _RepeatRateChanging;
        private EventHandler<PropertyChangedArgs<ContactTallySettingVM>> _RepeatRateChanged;
        private ContactTallySettingVM _AVMuteMode;
        private EventHandler<PropertyChangingArgs<ContactTallySettingVM>> _AVMuteModeChanging;
        private EventHandler<PropertyChangedArgs<ContactTallySettingVM>> _AVMuteModeChanged;
        private ConfiguredActionCollectionVM _ActionCollectionToggleOn;
        private EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> _ActionCollectionToggleOnChanging;
        private EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> _ActionCollectionToggleOnChanged;
        private ConfiguredActionCollectionVM _ActionCollectionToggleOff;
        private EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> _ActionCollectionToggleOffChanging;
        private EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> _ActionCollectionToggleOffChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the AddActionCommand to be bound to the control,
        /// which adds an action to the Toggle On action collection when executed by the user.
        /// </summary>
        public CommandControl AddActionOnCommand { get; set; }

        /// <summary>
        /// Gets or sets the AddActionCommand to be bound to the control,
        /// which adds an action to the Toggle Off action collection when executed by the user.
        /// </summary>
        public CommandControl AddActionOffCommand { get; set; }

        /// <summary>
        /// Gets or sets the MoveUpCommand to be bound to the control,
        /// which moves the selected action in the Toggle On action collection up when executed by the user.
        /// </summary>
        public CommandControl MoveUpOnCommand { get; set; }

        /// <summary>
        /// Gets or sets the MoveUpCommand to be bound to the control,
        /// which moves the selected action in the Toggle Off action collection up when executed by the user.
        /// </summary>
        public CommandControl MoveUpOffCommand { get; set; }

        /// <summary>
        /// Gets or sets the MoveDownCommand to be bound to the control,
        /// which moves the selected action in the Toggle On action collection down when executed by the user.
        /// </summary>
        public CommandControl MoveDownOnCommand { get; set; }

        /// <summary>
        /// Gets or sets the MoveDownCommand to be bound to the control,
        /// which moves the selected action in the Toggle Off action collection down when executed by the user.
        /// </summary>
        public CommandControl MoveDownOffCommand { get; set; }

        /// <summary>
        /// Gets the device represented by this view model.
        /// </summary>
        public IContactTally DeviceContactTally { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Represents the method(s) that will handle the event that occurs
        /// when the model's NoneMode instance property changes.
        /// </summary>
        public event EventHandler NoneModeChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactTallyVM">ContactTallyVM</see> class.
        /// </summary>
        /// <param name="contactTally">The IContactTally device this is based on.</param>
        public ContactTallyVM(IContactTally contactTally) : base(contactTally)
        {
            // Set the properties of this instance.
            this.DeviceContactTally = contactTally;

            // SubscribetoEvents dereferences the wrappers this call creates, so it must run first.
            // Reversing the order would attach handlers to null properties.
            this.InstantiateProperties();
            // Only delegates to private handler methods are created here; those handlers read
            // ActionCollectionToggleOn and ActionCollectionToggleOff when they are invoked, not
            // now.
            this.InitializeCommands();
            this.InitializeDictionaries();
            // Subscribing last means the initial values assigned in InstantiateProperties cannot
            // reach the mode handlers. AV mute and repeat rate therefore keep whatever the device
            // model supplied at construction.
            this.SubscribetoEvents();
        }

        #endregion

        #region Methods

        #region Initialize

        /// <summary>
        /// Instantiate the view model properties.
        /// </summary>
        private void InstantiateProperties()
        {
            // Set the contact tally mode properties
            this.NoneMode = Disposable(new BooleanParameterVM(this.DeviceContactTally.NoneMode, null));
            // Every boolean flag wraps the device member of the same name and passes null as the
            // second constructor argument, the same as NoneMode above it.
            this.InputGroupMode = Disposable(new BooleanParameterVM(this.DeviceContactTally.InputGroupMode, null));
            this.GroupSwitchMode = Disposable(new BooleanParameterVM(this.DeviceContactTally.GroupSwitchMode, null));
            this.ToggleSwitchMode = Disposable(new BooleanParameterVM(this.DeviceContactTally.ToggleSwitchMode, null));
            this.SingleSwitchMode = Disposable(new BooleanParameterVM(this.DeviceContactTally.SingleSwitchMode, null));
            this.HDMIPassthru = Disposable(new BooleanParameterVM(this.DeviceContactTally.HDMIPassthru, null));
            this.HDMIWindow = Disposable(new BooleanParameterVM(this.DeviceContactTally.HDMIWindow, null));
            this.ContactInput = Disposable(new BooleanParameterVM(this.DeviceContactTally.ContactInput, null));
            // IsVisible is computed once here, after the HDMIPassthru, HDMIWindow and NoneMode
            // wrappers exist, so it starts consistent with the device flags. Later changes reach
            // it only through the handlers subscribed in SubscribetoEvents.
            this.UpdateIsVisible();

            // Set the contact tally ID property.
            this.ContactTallyID = Disposable(new StringParameterVM(this.DeviceContactTally.ContactTallyID, null));

            // Set the contact tally setting properties.
            this.Mode = Disposable(new ContactTallySettingVM(this.DeviceContactTally.Mode));
            // RepeatRate and AVMuteMode are later rewritten by the single switch and group switch
            // handlers, which set either their first option or the NA label. Mode has no such
            // handler in this class.
            this.RepeatRate = Disposable(new ContactTallySettingVM(this.DeviceContactTally.RepeatRate));
            this.AVMuteMode = Disposable(new ContactTallySettingVM(this.DeviceContactTally.AVMuteMode));

            // Setup ToggleOn SelectedActionCollection
            this.ActionCollectionToggleOn = Disposable(new ConfiguredActionCollectionVM(this.DeviceContactTally.SelectedActionsOn));

            // Setup ToggleOff SelectedActionCollection
            this.ActionCollectionToggleOff = Disposable(new ConfiguredActionCollectionVM(this.DeviceContactTally.SelectedActionsOff));
        }

        /// <summary>
        /// Initialize the dictionaries.
        /// </summary>
        private void InitializeDictionaries()
        {
        }

        /// <summary>
        /// Instantiate the commands.
        /// </summary>
        private void InitializeCommands()
        {
            // Each command wraps a private handler that ignores its parameter and forwards to
            // AddAction, MoveUp or MoveDown with a fixed collection. The On and Off variants
            // differ only in which collection they pass.
            this.AddActionOnCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.AddActionOnHandler) };
            this.AddActionOffCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.AddActionOffHandler) };
            this.MoveUpOnCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.MoveUpOnHandler) };
            this.MoveUpOffCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.MoveUpOffHandler) };
            this.MoveDownOnCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.MoveDownOnHandler) };
            this.MoveDownOffCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(this.MoveDownOffHandler) };
        }

        /// <summary>
        /// Subscribe to events.
        /// </summary>
        private void SubscribetoEvents()
        {
            // Only NoneMode, SingleSwitchMode, GroupSwitchMode, HDMIWindow and HDMIPassthru get
            // value handlers. Changes to InputGroupMode, ToggleSwitchMode and ContactInput trigger
            // nothing in this class.
            this.NoneMode.OnModelValueChanged += this.NoneMode_OnModelValueChanged;
            this.SingleSwitchMode.OnModelValueChanged += this.SingleSwitchMode_OnModelValueChanged;
            this.GroupSwitchMode.OnModelValueChanged += this.GroupSwitchMode_OnModelValueChanged;
            this.HDMIWindow.OnModelValueChanged += this.HDMIWindow_OnModelValueChanged;
            this.HDMIPassthru.OnModelValueChanged += this.HDMIPassthru_OnModelValueChanged;

            // Each action list raises remove and move requests, and these are routed back into
            // this view model so the device-side list changes together with the view list.
            // UnsubscribeFromEvents must detach exactly this set.
            this.ActionCollectionToggleOn.RemoveSelectionAction += this.ActionCollectionToggleOn_RemoveSelectionAction;
            this.ActionCollectionToggleOn.MoveRowUpAction += this.ActionCollectionToggleOn_MoveRowUpAction;
            this.ActionCollectionToggleOn.MoveRowDownAction += this.ActionCollectionToggleOn_MoveRowDownAction;

            this.ActionCollectionToggleOff.RemoveSelectionAction += this.ActionCollectionToggleOff_RemoveSelectionAction;
            this.ActionCollectionToggleOff.MoveRowUpAction += this.ActionCollectionToggleOff_MoveRowUpAction;
            this.ActionCollectionToggleOff.MoveRowDownAction += this.ActionCollectionToggleOff_MoveRowDownAction;
        }

        /// <summary>
        /// Row move requests raised by a list reuse the same MoveDown and MoveUp logic as the
        /// commands, passing the list that owns the row.
        /// </summary>
        private void ActionCollectionToggleOff_MoveRowDownAction(object sender, EventArgs e)
        {
            this.MoveDown(this.ActionCollectionToggleOff);
        }

        private void ActionCollectionToggleOff_MoveRowUpAction(object sender, EventArgs e)
        {
            this.MoveUp(this.ActionCollectionToggleOff);
        }

        /// <summary>
        /// The Toggle On row events mirror the Toggle Off ones above and only change which
        /// collection is passed.
        /// </summary>
        private void ActionCollectionToggleOn_MoveRowDownAction(object sender, EventArgs e)
        {
            this.MoveDown(this.ActionCollectionToggleOn);
        }

        private void ActionCollectionToggleOn_MoveRowUpAction(object sender, EventArgs e)
        {
            this.MoveUp(this.ActionCollectionToggleOn);
        }

        /// <summary>
        /// Both HDMI flags only affect visibility. Any change to either one recomputes IsVisible
        /// from all three flags, not just the one that changed.
        /// </summary>
        private void HDMIPassthru_OnModelValueChanged(object sender, ModelValueChangedArgs<bool> e)
        {
            this.UpdateIsVisible();
        }

        private void HDMIWindow_OnModelValueChanged(object sender, ModelValueChangedArgs<bool> e)
        {
            this.UpdateIsVisible();
        }

        /// <summary>
        /// Turning group switch on selects the first AV mute option and overwrites any current
        /// choice. Turning it off, or having no options, writes the localized NA_Label string
        /// instead. Example: with options A and B and a new value of true, the setting becomes A;
        /// with zero options it becomes the NA label even though the mode is on.
        /// </summary>
        private void GroupSwitchMode_OnModelValueChanged(object sender, ModelValueChangedArgs<bool> e)
        {
            if (e.NewValue == true && this.AVMuteMode.SettingOptions.Count > 0)
            {
                this.AVMuteMode.Setting.Value = this.AVMuteMode.SettingOptions[0];
            }
            else
            {
                this.AVMuteMode.Setting.Value = ResourceManagerService.Instance.GetResourceString("NA_Label"); 
            }
        }

        /// <summary>
        /// Unlike the group switch handler, turning single switch on keeps an existing repeat rate.
        /// It fills in the first option only when the current value is null or empty. Example: with
        /// an empty value and options X and Y the setting becomes X; with a value already present
        /// it is left unchanged.
        /// </summary>
        private void SingleSwitchMode_OnModelValueChanged(object sender, ModelValueChangedArgs<bool> e)
        {
            if (e.NewValue == true && this.RepeatRate.SettingOptions.Count > 0)
            {
                if (string.IsNullOrEmpty(this.RepeatRate.Setting.Value))
                {
                    this.RepeatRate.Setting.Value = this.RepeatRate.SettingOptions[0];
                }
            }
            else
            {
                // A false value, or true with an empty option list, writes the localized NA label
                // over the repeat rate.
                this.RepeatRate.Setting.Value = ResourceManagerService.Instance.GetResourceString("NA_Label");
            }
        }

        /// <summary>
        /// Gets called when the NoneMode instance property is changed.
        /// </summary>
        /// <param name="sender">Object that invoked the event.</param>
        /// <param name="e">Event data.</param>
        private void NoneMode_OnModelValueChanged(object sender, ModelValueChangedArgs<bool> e)
        {
            // Visibility is recomputed before NoneModeChanged fires, so listeners already see the
            // updated IsVisible. NoneModeChanged is raised on a flag value change. It is separate
            // from NoneModeChangedWeak, which fires only when the NoneMode wrapper itself is
            // replaced.
            this.UpdateIsVisible();
            this.NoneModeChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// With no selected row nothing happens. Otherwise the device Off list drops the
        /// selection's DeviceAction first, and then the view model Off list drops the row itself.
        /// </summary>
        private void ActionCollectionToggleOff_RemoveSelectionAction(object sender, EventArgs e)
        {
            if (this.ActionCollectionToggleOff.SelectedActionUI != null)
            {
                this.DeviceContactTally.SelectedActionsOff.RemoveSelectedAction(this.ActionCollectionToggleOff.SelectedActionUI.DeviceAction);
                this.ActionCollectionToggleOff.RemoveSelectedAction(this.ActionCollectionToggleOff.SelectedActionUI);
            }
        }

        /// <summary>
        /// Same two-step removal as the Off handler, against the device On list and the Toggle On
        /// view list.
        /// </summary>
        private void ActionCollectionToggleOn_RemoveSelectionAction(object sender, EventArgs e)
        {
            if (this.ActionCollectionToggleOn.SelectedActionUI != null)
            {
                this.DeviceContactTally.SelectedActionsOn.RemoveSelectedAction(this.ActionCollectionToggleOn.SelectedActionUI.DeviceAction);
                this.ActionCollectionToggleOn.RemoveSelectedAction(this.ActionCollectionToggleOn.SelectedActionUI);
            }
        }

        /// <summary>
        /// IsVisible is true only when HDMI passthru, HDMI window and None are all false. For
        /// example, HDMIWindow true with the other two false gives false; all three false gives
        /// true.
        /// </summary>
        private void UpdateIsVisible()
        {
            this.IsVisible.Value = !this.HDMIPassthru.Value && !this.HDMIWindow.Value && !this.NoneMode.Value;
        }

        /// <summary>
        /// Adds the action selected in the available action list to the selected
        /// action list. It then adds the action to the current trigger, and puts it in edit mode.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection to add the action to.</param>
        protected override void AddAction(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // Nothing is added when no action tab is selected, or when that tab's list has no
            // selected available action.
            if (this.SelectedActionTab != null)
            {
                // The selected tab's presenter view model is cast directly to ActionCollectionVM.
                // A view model of any other type would throw an InvalidCastException here.
                ActionVM actionUI = ((ActionCollectionVM)this.SelectedActionTab.Presenter.ViewModel).SelectedAvailableActionUI;

                if (actionUI != null)
                {
                    // The new action's sequence number is one past the current count of the target
                    // list. Adding to a list that holds 3 actions gives number 4.
                    ConfiguredAction action = new ConfiguredAction(actionCollectionVM.SelectedActions.Count + 1, actionUI.DeviceAction);
                    ConfiguredActionVM actionVM = Disposable(new ConfiguredActionVM(action));
                    // ActionInAvailable links the new row back to its source action. MoveUp and
                    // MoveDown later read that source's ID when they reorder the device list.
                    actionVM.ActionInAvailable = actionUI;
                    bool? dialogResult = null;

                    // Only user-defined actions that are not time delays open a configuration
                    // dialog; every other action counts as accepted. If such an action returns no
                    // presenter, dialogResult stays null and the action is not added.
                    if (!actionUI.IsTimeDelay.Value && actionUI.IsUserDefined.Value)
                    {
                        var presenter = actionUI.GetPresenter(actionVM);

                        if (presenter != null)
                        {
                            // Dialog points at the presenter only while ShowDialog runs and is
                            // cleared as soon as it returns.
                            actionVM.Dialog = presenter;
                            dialogResult = presenter.ShowDialog();
                            actionVM.Dialog = null;
                        }
                    }
                    else
                    {
                        dialogResult = true;
                    }

                    // A null or false result, such as a cancelled dialog, leaves both the device
                    // list and the view model list untouched.
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        // The trigger is cast to the concrete ContactTally type to reach its
                        // separate On and Off lists as well as the base SelectedActions list.
                        var trigger = this.DeviceTrigger as ContactTally;

                        // The target list is chosen by comparing references: the Off collection,
                        // the On collection, or otherwise the trigger's base SelectedActions list.
                        if (actionCollectionVM == this.ActionCollectionToggleOff)
                        {
                            trigger.SelectedActionsOff.AddSelectedAction(action);
                        }
                        else if (actionCollectionVM == this.ActionCollectionToggleOn)
                        {
                            trigger.SelectedActionsOn.AddSelectedAction(action);
                        }
                        else
                        {
                            trigger.SelectedActions.AddSelectedAction(action);
                        }

                        // The device list receives the action first. The view model then saves its
                        // properties and is appended to the view list. Finally the edit action's
                        // enable conditions are raised again so the edit option reflects the new
                        // row.
                        actionVM.SaveProperties();
                        actionCollectionVM.AddSelectedAction(actionVM);
                        actionVM.ActionMenu.EditAction.EnableConditions.RaiseConditionsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected action in the selected action collection
        /// provided up, by the specified move options.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection to move the action in.</param>
        protected override void MoveUp(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // Without a selected row there is nothing to move, and the selection is not touched.
            if (actionCollectionVM.SelectedActionUI != null)
            {
                // The selection is saved here and assigned back at the end, so the moved row stays
                // selected after its slot in the list is overwritten by the swap.
                ConfiguredActionVM temporaryActionVM = actionCollectionVM.SelectedActionUI;

                // The loop finds the selected row by reference and breaks after its first match,
                // so at most one swap happens per call. If the selection is not in the list,
                // nothing moves.
                for (int i = 0; i < actionCollectionVM.SelectedActions.Count; i++)
                {
                    // Check if current action is the selected action.
                    if (actionCollectionVM.SelectedActions[i] == actionCollectionVM.SelectedActionUI)
                    {
                        // First action has inactivity, must have second action
                        if (actionCollectionVM.SelectedActions[0].HasInactivity.Value)
                        {
                            // First action has Inactivity, don't allow any action to move above it.
                            if (i <= 1)
                            {
                                // When the first action has inactivity, it must stay at index 0.
                                // Rows 0 and 1 cannot move up, since row 1 would swap with it.
                                // Example: with 4 rows and row 0 flagged, row 2 moves to index 1
                                // but row 1 stays put.
                                break;
                            }

                            // Try converting the trigger to a Contact Tally. Then call the update 
                            // method associated with the provided ActionCollectionVM.
                            IContactTally contactTally = this.DeviceTrigger as IContactTally;

                            // For a contact tally trigger, the device list matching the given
                            // collection is reordered first, using the row's index and the ID of
                            // its available action. Only then are the view model rows swapped.
                            if (contactTally != null)
                            {
                                if (actionCollectionVM == this.ActionCollectionToggleOff)
                                {
                                    contactTally.SelectedActionsOff.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                                }
                                else if (actionCollectionVM == this.ActionCollectionToggleOn)
                                {
                                    contactTally.SelectedActionsOn.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                                }
                                else
                                {
                                    contactTally.SelectedActions.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                                }
                            }
                            else
                            {
                                this.DeviceTrigger.SelectedActions.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }

                            // Swaps rows i - 1 and i through a temporary. Here i is at least 2, so
                            // row 0 with its inactivity is never touched.
                            ConfiguredActionVM tempActionVM = actionCollectionVM.SelectedActions[i - 1];
                            actionCollectionVM.SelectedActions[i - 1] = actionCollectionVM.SelectedActions[i];
                            actionCollectionVM.SelectedActions[i] = tempActionVM;
                            break;
                        }

                        // Don't allow the object to move up past 0.
                        if (i <= 0)
                        {
                            // Without the inactivity rule only the top row is blocked. Example: a
                            // selected row at index 0 stops here and the list stays as it is.
                            break;
                        }

                        // Try converting the trigger to a Contact Tally. Then call the update 
                        // method associated with the provided ActionCollectionVM.
                        IContactTally contactTallyTrigger = this.DeviceTrigger as IContactTally;

                        // Same routing as the inactivity branch: the device list that matches the
                        // given collection is reordered before the view rows are swapped.
                        if (contactTallyTrigger != null)
                        {
                            if (actionCollectionVM == this.ActionCollectionToggleOff)
                            {
                                contactTallyTrigger.SelectedActionsOff.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                            else if (actionCollectionVM == this.ActionCollectionToggleOn)
                            {
                                contactTallyTrigger.SelectedActionsOn.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                            else
                            {
                                contactTallyTrigger.SelectedActions.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                        }
                        else
                        {
                            this.DeviceTrigger.SelectedActions.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                        }

                        // Here i is at least 1, so i - 1 is a valid index. Example: selecting the
                        // row at index 2 of 3 swaps rows 1 and 2, and the selected row ends at
                        // index 1.
                        ConfiguredActionVM tempAction = actionCollectionVM.SelectedActions[i - 1];
                        actionCollectionVM.SelectedActions[i - 1] = actionCollectionVM.SelectedActions[i];
                        actionCollectionVM.SelectedActions[i] = tempAction;
                        break;
                    }
                }

                // Restores the selection saved before the loop, even when no swap happened.
                actionCollectionVM.SelectedActionUI = temporaryActionVM;
            }
        }

        /// <summary>
        /// Moves the selected action in the selected action collection
        /// provided down, by the specified move options.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection to move the action in.</param>
        protected override void MoveDown(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // Without a selected row there is nothing to move, and the selection is not touched.
            if (actionCollectionVM.SelectedActionUI != null)
            {
                // Saved so it can be assigned back after the swap, the same as in MoveUp.
                ConfiguredActionVM temporaryActionVM = actionCollectionVM.SelectedActionUI;

                for (int i = 0; i < actionCollectionVM.SelectedActions.Count; i++)
                {
                    // Check if current action is the selected action.
                    if (actionCollectionVM.SelectedActions[i] == actionCollectionVM.SelectedActionUI)
                    {
                        // Don't allow it to move down if this action has inactivity or
                        // if it's already the last action in the collection.
                        if (actionCollectionVM.SelectedActions[i].HasInactivity.Value || i >= actionCollectionVM.SelectedActions.Count - 1)
                        {
                            // A row marked with inactivity never moves down, and the last row has
                            // nowhere to go. Example: with 4 rows, i = 3 equals Count - 1 and
                            // stops here. Together with the MoveUp rule, an inactivity row at
                            // index 0 cannot be shifted by either move method.
                            break;
                        }

                        IContactTally contactTallyTrigger = this.DeviceTrigger as IContactTally;

                        // The device list that matches the given collection is reordered first by
                        // index and available action ID, before the view rows change.
                        if (contactTallyTrigger != null)
                        {
                            if (actionCollectionVM == this.ActionCollectionToggleOff)
                            {
                                contactTallyTrigger.SelectedActionsOff.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                            else if (actionCollectionVM == this.ActionCollectionToggleOn)
                            {
                                contactTallyTrigger.SelectedActionsOn.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                            else
                            {
                                contactTallyTrigger.SelectedActions.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            }
                        }
                        else
                        {
                            this.DeviceTrigger.SelectedActions.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                        }

                        // Here i is at most Count - 2, so i + 1 is valid. Example: with 3 rows and
                        // index 1 selected, rows 1 and 2 swap and the selected row ends at index
                        // 2.
                        ConfiguredActionVM tempActionVM = actionCollectionVM.SelectedActions[i + 1];
                        actionCollectionVM.SelectedActions[i + 1] = actionCollectionVM.SelectedActions[i];
                        actionCollectionVM.SelectedActions[i] = tempActionVM;
                        break;
                    }
                }

                // Restores the selection saved before the loop, even when no swap happened.
                actionCollectionVM.SelectedActionUI = temporaryActionVM;
            }
        }

        #region Commands

        /// <summary>
        /// Handles the AddActionOnCommand and adds an action to the Toggle On action collection 
        /// selected in the UI when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void AddActionOnHandler(object param)
        {
            // The command parameter is ignored. The handler only chooses the Toggle On list as the
            // target of AddAction.
            this.AddAction(ActionCollectionToggleOn);
        }

        /// <summary>
        /// Handles the AddActionOffCommand and adds an action to the Toggle Off action collection 
        /// selected in the UI when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void AddActionOffHandler(object param)
        {
            // Same as the On handler, but targets the Toggle Off list.
            this.AddAction(ActionCollectionToggleOff);
        }

        /// <summary>
        /// Handles the MoveUpOnCommand and move the selected action in the Toggle On action 
        /// collection up when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void MoveUpOnHandler(object param)
        {
            // Forwards to MoveUp with the Toggle On list, which applies the inactivity and
            // first-row rules.
            this.MoveUp(ActionCollectionToggleOn);
        }

        /// <summary>
        /// Handles the MoveUpOffCommand and move the selected action in the Toggle Off action 
        /// collection up when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void MoveUpOffHandler(object param)
        {
            // Forwards to MoveUp with the Toggle Off list.
            this.MoveUp(ActionCollectionToggleOff);
        }

        /// <summary>
        /// Handles the MoveDownOnCommand and move the selected action in the Toggle On action 
        /// collection down when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void MoveDownOnHandler(object param)
        {
            // Forwards to MoveDown with the Toggle On list, which blocks inactivity rows and the
            // last row.
            this.MoveDown(ActionCollectionToggleOn);
        }

        /// <summary>
        /// Handles the MoveDownOffCommand and move the selected action in the Toggle Off action
        /// collection down when invoked.
        /// </summary>
        /// <param name="param">An object passed in by the command invoker.</param>
        private void MoveDownOffHandler(object param)
        {
            // Forwards to MoveDown with the Toggle Off list.
            this.MoveDown(ActionCollectionToggleOff);
        }
        #endregion

        /// <summary>
        /// Updates the selected contact tally settings
        /// </summary>
        public void UpdateContactTallySettingsOnDevice()
        {
            // Saving the modes and settings is the single device call UpdateSettingOnDevice. It is
            // passed to DispatcherHelper.CheckBeginInvokeOnUI instead of being run inline. The
            // action lists are saved separately by UpdateSelectedActionsOnDevice.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.DeviceContactTally.UpdateSettingOnDevice(); }, true);
        }

        /// <summary>
        /// Updates the selected actions collection.
        /// </summary>
        public override void UpdateSelectedActionsOnDevice()
        {
            // The base list is written first, then the Toggle On list, then the Toggle Off list.
            // Each toggle list is resolved against the same AvailableActions.
            base.UpdateSelectedActionsOnDevice();
            this.ActionCollectionToggleOn.UpdateSelectedActionsOnDevice(this.AvailableActions);
            this.ActionCollectionToggleOff.UpdateSelectedActionsOnDevice(this.AvailableActions);
        }

        /// <summary>
        /// Cancels changes to the Contact Tally settings on the CDA device.
        /// </summary>
        public void CancelContactTallySettings()
        {
            // Counterpart of UpdateContactTallySettingsOnDevice. CancelSettingOnDevice goes
            // through the same dispatcher helper and leaves the action lists alone.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.DeviceContactTally.CancelSettingOnDevice(); }, true);
        }

        /// <summary>
        /// Cancels changes to the selected actions by re-mapping the current
        /// selected collection to what it originated from on the CDA device.
        /// </summary>
        public override void CancelSelectedActions()
        {
            // Uses the same order as the update: base list first, then the On list and the Off
            // list, each rebuilt against AvailableActions.
            base.CancelSelectedActions();
            this.ActionCollectionToggleOn.CancelSelectedActions(this.AvailableActions);
            this.ActionCollectionToggleOff.CancelSelectedActions(this.AvailableActions);
        }

        /// <summary>
        /// Determines if the contact tally is in a mode that has actions.
        /// </summary>
        /// <returns>true if the contact tally is in a mode other than None, GroupSwitch or InputGroup</returns>
        public bool BeInAction()
        {
            // Returns false if any of None, GroupSwitch or InputGroup is set. For example,
            // GroupSwitch true gives false, while only SingleSwitch true gives true. ToggleSwitch,
            // SingleSwitch, ContactInput and both HDMI flags do not affect the result.
            return !(this.NoneMode.Value || this.GroupSwitchMode.Value || this.InputGroupMode.Value);
        }

        /// <summary>
        /// Unsubscribe to events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            // Mirrors SubscribetoEvents one handler at a time. A handler added there but not
            // removed here would keep this view model referenced from its wrappers.
            this.NoneMode.OnModelValueChanged -= this.NoneMode_OnModelValueChanged;
            this.SingleSwitchMode.OnModelValueChanged -= this.SingleSwitchMode_OnModelValueChanged;
            this.GroupSwitchMode.OnModelValueChanged -= this.GroupSwitchMode_OnModelValueChanged;
            this.HDMIWindow.OnModelValueChanged -= this.HDMIWindow_OnModelValueChanged;
            this.HDMIPassthru.OnModelValueChanged -= this.HDMIPassthru_OnModelValueChanged;

            this.ActionCollectionToggleOn.RemoveSelectionAction -= this.ActionCollectionToggleOn_RemoveSelectionAction;
            this.ActionCollectionToggleOn.MoveRowUpAction -= this.ActionCollectionToggleOn_MoveRowUpAction;
            this.ActionCollectionToggleOn.MoveRowDownAction -= this.ActionCollectionToggleOn_MoveRowDownAction;

            this.ActionCollectionToggleOff.RemoveSelectionAction -= this.ActionCollectionToggleOff_RemoveSelectionAction;
            this.ActionCollectionToggleOff.MoveRowUpAction -= this.ActionCollectionToggleOff_MoveRowUpAction;
            this.ActionCollectionToggleOff.MoveRowDownAction -= this.ActionCollectionToggleOff_MoveRowDownAction;
        }

        /// <summary>
        /// Unsubscribes and cleans up the objects contained in this view model.
        /// </summary>
        protected override void CleanUp()
        {
            // Handlers are detached before base.CleanUp runs, while the wrapper properties still
            // hold the instances they were attached to.
            this.UnsubscribeFromEvents();

            base.CleanUp();
        }

        #endregion

        #endregion

        #region Parameter Properties

        /// <summary>
        /// Gets or sets the None mode parameter.
        /// </summary>
        public BooleanParameterVM NoneMode
        {
            get
            {
                // Returns the stored wrapper as is; it is null only before InstantiateProperties
                // assigns it.
                return this._NoneMode;
            }

            set
            {
                // Assigning the same instance again does nothing. Only a different reference runs
                // the changing, store and changed sequence.
                if (!object.ReferenceEquals(this._NoneMode, value))
                {
                    BooleanParameterVM oldValue = this._NoneMode;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    // Subscribers to NoneModeChangingWeak receive the old and new wrappers and can
                    // set Cancel to keep the old one. In that case neither the Changed event nor
                    // PropertyChanged is raised.
                    this._NoneModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    // The field is updated even while the view model is disposing. In that state
                    // the Changed event and PropertyChanged are skipped, so bindings are not
                    // notified during teardown.
                    this._NoneMode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    // Changed listeners run before the PropertyChanged notification used by
                    // bindings.
                    this._NoneModeChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._NoneMode));
                    this.RaisePropertyChanged(() => this.NoneMode);
                }
            }
        }

        /// <summary>
        /// The add accessor stores the delegate returned by WeakEventHandler.MakeWeak and passes it
        /// a callback that removes that delegate from the field. The remove accessor subtracts
        /// whatever WeakEventHandler.Unregister returns for the given handler.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> NoneModeChangingWeak
        {
            add
            {
                this._NoneModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._NoneModeChanging -= eh);
            }

            remove
            {
                this._NoneModeChanging -= WeakEventHandler.Unregister(this._NoneModeChanging, value);
            }
        }

        /// <summary>
        /// Same add and remove scheme as the changing event, applied to the post-change delegate
        /// field.
        /// </summary>
        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> NoneModeChangedWeak
        {
            add
            {
                this._NoneModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._NoneModeChanged -= eh);
            }

            remove
            {
                this._NoneModeChanged -= WeakEventHandler.Unregister(this._NoneModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the Input Group mode parameter.
        /// </summary>
        public BooleanParameterVM InputGroupMode
        {
            get
            {
                return this._InputGroupMode;
            }

            set
            {
                // Same setter sequence as NoneMode. InputGroupMode has no value handler here; it
                // only feeds BeInAction.
                if (!object.ReferenceEquals(this._InputGroupMode, value))
                {
                    BooleanParameterVM oldValue = this._InputGroupMode;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._InputGroupModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._InputGroupMode = value;
                    // As in every setter here, the store happens before the disposing check, so
                    // teardown updates the field without notifying.
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._InputGroupModeChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._InputGroupMode));
                    this.RaisePropertyChanged(() => this.InputGroupMode);
                }
            }
        }

        /// <summary>
        /// Same weak add and remove scheme as NoneModeChangingWeak, applied to the InputGroupMode
        /// changing delegate.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> InputGroupModeChangingWeak
        {
            add
            {
                this._InputGroupModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._InputGroupModeChanging -= eh);
            }

            remove
            {
                this._InputGroupModeChanging -= WeakEventHandler.Unregister(this._InputGroupModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> InputGroupModeChangedWeak
        {
            add
            {
                this._InputGroupModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._InputGroupModeChanged -= eh);
            }

            remove
            {
                this._InputGroupModeChanged -= WeakEventHandler.Unregister(this._InputGroupModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the Group Switch mode parameter.
        /// </summary>
        public BooleanParameterVM GroupSwitchMode
        {
            get
            {
                return this._GroupSwitchMode;
            }

            set
            {
                // Handlers from SubscribetoEvents are attached to the instance present at
                // construction. This setter does not move them, so a replacement wrapper must be
                // subscribed separately for the AV mute rule to keep working.
                if (!object.ReferenceEquals(this._GroupSwitchMode, value))
                {
                    BooleanParameterVM oldValue = this._GroupSwitchMode;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    // Cancelling here keeps the old group switch wrapper and skips every later
                    // notification.
                    this._GroupSwitchModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._GroupSwitchMode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._GroupSwitchModeChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._GroupSwitchMode));
                    this.RaisePropertyChanged(() => this.GroupSwitchMode);
                }
            }
        }

        /// <summary>
        /// Weak changing event for GroupSwitchMode, using the same MakeWeak and Unregister pair as
        /// the others.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> GroupSwitchModeChangingWeak
        {
            add
            {
                this._GroupSwitchModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._GroupSwitchModeChanging -= eh);
            }

            remove
            {
                this._GroupSwitchModeChanging -= WeakEventHandler.Unregister(this._GroupSwitchModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> GroupSwitchModeChangedWeak
        {
            add
            {
                this._GroupSwitchModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._GroupSwitchModeChanged -= eh);
            }

            remove
            {
                this._GroupSwitchModeChanged -= WeakEventHandler.Unregister(this._GroupSwitchModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the Toggle Switch mode parameter.
        /// </summary>
        public BooleanParameterVM ToggleSwitchMode
        {
            get
            {
                return this._ToggleSwitchMode;
            }

            set
            {
                // Same reference check and cancellable sequence. ToggleSwitchMode has no value
                // handler and does not affect BeInAction or IsVisible.
                if (!object.ReferenceEquals(this._ToggleSwitchMode, value))
                {
                    BooleanParameterVM oldValue = this._ToggleSwitchMode;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._ToggleSwitchModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._ToggleSwitchMode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ToggleSwitchModeChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._ToggleSwitchMode));
                    this.RaisePropertyChanged(() => this.ToggleSwitchMode);
                }
            }
        }

        /// <summary>
        /// Weak changing event for ToggleSwitchMode; the unregister callback removes exactly the
        /// delegate that MakeWeak returned.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> ToggleSwitchModeChangingWeak
        {
            add
            {
                this._ToggleSwitchModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._ToggleSwitchModeChanging -= eh);
            }

            remove
            {
                this._ToggleSwitchModeChanging -= WeakEventHandler.Unregister(this._ToggleSwitchModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> ToggleSwitchModeChangedWeak
        {
            add
            {
                this._ToggleSwitchModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._ToggleSwitchModeChanged -= eh);
            }

            remove
            {
                this._ToggleSwitchModeChanged -= WeakEventHandler.Unregister(this._ToggleSwitchModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the Contact Input parameter.
        /// </summary>
        public BooleanParameterVM ContactInput
        {
            get
            {
                return this._ContactInput;
            }

            set
            {
                // Same setter sequence. ContactInput is exposed to bindings only and drives no
                // logic in this class.
                if (!object.ReferenceEquals(this._ContactInput, value))
                {
                    BooleanParameterVM oldValue = this._ContactInput;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._ContactInputChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._ContactInput = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ContactInputChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._ContactInput));
                    this.RaisePropertyChanged(() => this.ContactInput);
                }
            }
        }

        /// <summary>
        /// Weak changing event for ContactInput, using the same pattern as NoneModeChangingWeak.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> ContactInputChangingWeak
        {
            add
            {
                this._ContactInputChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._ContactInputChanging -= eh);
            }

            remove
            {
                this._ContactInputChanging -= WeakEventHandler.Unregister(this._ContactInputChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> ContactInputChangedWeak
        {
            add
            {
                this._ContactInputChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._ContactInputChanged -= eh);
            }

            remove
            {
                this._ContactInputChanged -= WeakEventHandler.Unregister(this._ContactInputChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the HDMI Window parameter.
        /// </summary>
        public BooleanParameterVM HDMIWindow
        {
            get
            {
                return this._HDMIWindow;
            }

            set
            {
                // Replacing the HDMIWindow wrapper does not call UpdateIsVisible. Visibility
                // follows only value changes on the instance subscribed at construction.
                if (!object.ReferenceEquals(this._HDMIWindow, value))
                {
                    BooleanParameterVM oldValue = this._HDMIWindow;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._HDMIWindowChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._HDMIWindow = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._HDMIWindowChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._HDMIWindow));
                    this.RaisePropertyChanged(() => this.HDMIWindow);
                }
            }
        }

        /// <summary>
        /// Weak changing event for HDMIWindow, using the same pattern as the other weak accessors.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> HDMIWindowChangingWeak
        {
            add
            {
                this._HDMIWindowChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._HDMIWindowChanging -= eh);
            }

            remove
            {
                this._HDMIWindowChanging -= WeakEventHandler.Unregister(this._HDMIWindowChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> HDMIWindowChangedWeak
        {
            add
            {
                this._HDMIWindowChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._HDMIWindowChanged -= eh);
            }

            remove
            {
                this._HDMIWindowChanged -= WeakEventHandler.Unregister(this._HDMIWindowChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the HDMI Passthru parameter.
        /// </summary>
        public BooleanParameterVM HDMIPassthru
        {
            get
            {
                return this._HDMIPassthru;
            }

            set
            {
                // Same sequence as HDMIWindow. A replaced HDMIPassthru wrapper also carries no
                // subscription from SubscribetoEvents.
                if (!object.ReferenceEquals(this._HDMIPassthru, value))
                {
                    BooleanParameterVM oldValue = this._HDMIPassthru;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._HDMIPassthruChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._HDMIPassthru = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._HDMIPassthruChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._HDMIPassthru));
                    this.RaisePropertyChanged(() => this.HDMIPassthru);
                }
            }
        }

        /// <summary>
        /// Weak changing event for HDMIPassthru, using the same MakeWeak and Unregister pair.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> HDMIPassthruChangingWeak
        {
            add
            {
                this._HDMIPassthruChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._HDMIPassthruChanging -= eh);
            }

            remove
            {
                this._HDMIPassthruChanging -= WeakEventHandler.Unregister(this._HDMIPassthruChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> HDMIPassthruChangedWeak
        {
            add
            {
                this._HDMIPassthruChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._HDMIPassthruChanged -= eh);
            }

            remove
            {
                this._HDMIPassthruChanged -= WeakEventHandler.Unregister(this._HDMIPassthruChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the Single Switch mode parameter.
        /// </summary>
        public BooleanParameterVM SingleSwitchMode
        {
            get
            {
                return this._SingleSwitchMode;
            }

            set
            {
                // Same setter sequence. The repeat rate rule in
                // SingleSwitchMode_OnModelValueChanged is tied to the instance present at
                // construction.
                if (!object.ReferenceEquals(this._SingleSwitchMode, value))
                {
                    BooleanParameterVM oldValue = this._SingleSwitchMode;
                    var changingArgs = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    this._SingleSwitchModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._SingleSwitchMode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._SingleSwitchModeChanged?.Invoke(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._SingleSwitchMode));
                    this.RaisePropertyChanged(() => this.SingleSwitchMode);
                }
            }
        }

        /// <summary>
        /// Weak changing event for SingleSwitchMode, using the same pattern.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> SingleSwitchModeChangingWeak
        {
            add
            {
                this._SingleSwitchModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => this._SingleSwitchModeChanging -= eh);
            }

            remove
            {
                this._SingleSwitchModeChanging -= WeakEventHandler.Unregister(this._SingleSwitchModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> SingleSwitchModeChangedWeak
        {
            add
            {
                this._SingleSwitchModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => this._SingleSwitchModeChanged -= eh);
            }

            remove
            {
                this._SingleSwitchModeChanged -= WeakEventHandler.Unregister(this._SingleSwitchModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the contact tally ID parameter.
        /// </summary>
        public StringParameterVM ContactTallyID
        {
            get
            {
                return this._ContactTallyID;
            }

            set
            {
                // Same setter sequence, typed for StringParameterVM. No handler reacts to the ID
                // value in this class.
                if (!object.ReferenceEquals(this._ContactTallyID, value))
                {
                    StringParameterVM oldValue = this._ContactTallyID;
                    var changingArgs = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    this._ContactTallyIDChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._ContactTallyID = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ContactTallyIDChanged?.Invoke(this, new PropertyChangedArgs<StringParameterVM>(oldValue, this._ContactTallyID));
                    this.RaisePropertyChanged(() => this.ContactTallyID);
                }
            }
        }

        /// <summary>
        /// Weak changing event for ContactTallyID, typed with StringParameterVM arguments.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<StringParameterVM>> ContactTallyIDChangingWeak
        {
            add
            {
                this._ContactTallyIDChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<StringParameterVM>>(value, eh => this._ContactTallyIDChanging -= eh);
            }

            remove
            {
                this._ContactTallyIDChanging -= WeakEventHandler.Unregister(this._ContactTallyIDChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<StringParameterVM>> ContactTallyIDChangedWeak
        {
            add
            {
                this._ContactTallyIDChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<StringParameterVM>>(value, eh => this._ContactTallyIDChanged -= eh);
            }

            remove
            {
                this._ContactTallyIDChanged -= WeakEventHandler.Unregister(this._ContactTallyIDChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the mode setting.
        /// </summary>
        public ContactTallySettingVM Mode
        {
            get
            {
                return this._Mode;
            }

            set
            {
                // Same setter sequence, typed for ContactTallySettingVM. The mode setting has no
                // handler here.
                if (!object.ReferenceEquals(this._Mode, value))
                {
                    ContactTallySettingVM oldValue = this._Mode;
                    var changingArgs = new PropertyChangingArgs<ContactTallySettingVM>(oldValue, value);
                    this._ModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._Mode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ModeChanged?.Invoke(this, new PropertyChangedArgs<ContactTallySettingVM>(oldValue, this._Mode));
                    this.RaisePropertyChanged(() => this.Mode);
                }
            }
        }

        /// <summary>
        /// Weak changing event for Mode, typed with ContactTallySettingVM arguments.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ContactTallySettingVM>> ModeChangingWeak
        {
            add
            {
                this._ModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ContactTallySettingVM>>(value, eh => this._ModeChanging -= eh);
            }

            remove
            {
                this._ModeChanging -= WeakEventHandler.Unregister(this._ModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<ContactTallySettingVM>> ModeChangedWeak
        {
            add
            {
                this._ModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ContactTallySettingVM>>(value, eh => this._ModeChanged -= eh);
            }

            remove
            {
                this._ModeChanged -= WeakEventHandler.Unregister(this._ModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the repeat rate setting.
        /// </summary>
        public ContactTallySettingVM RepeatRate
        {
            get
            {
                return this._RepeatRate;
            }

            set
            {
                // Same setter sequence. Replacing RepeatRate changes which instance the single
                // switch handler writes to, because that handler reads the property each time it
                // runs.
                if (!object.ReferenceEquals(this._RepeatRate, value))
                {
                    ContactTallySettingVM oldValue = this._RepeatRate;
                    var changingArgs = new PropertyChangingArgs<ContactTallySettingVM>(oldValue, value);
                    this._RepeatRateChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._RepeatRate = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._RepeatRateChanged?.Invoke(this, new PropertyChangedArgs<ContactTallySettingVM>(oldValue, this._RepeatRate));
                    this.RaisePropertyChanged(() => this.RepeatRate);
                }
            }
        }

        /// <summary>
        /// Weak changing event for RepeatRate, using the same pattern.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ContactTallySettingVM>> RepeatRateChangingWeak
        {
            add
            {
                this._RepeatRateChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ContactTallySettingVM>>(value, eh => this._RepeatRateChanging -= eh);
            }

            remove
            {
                this._RepeatRateChanging -= WeakEventHandler.Unregister(this._RepeatRateChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<ContactTallySettingVM>> RepeatRateChangedWeak
        {
            add
            {
                this._RepeatRateChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ContactTallySettingVM>>(value, eh => this._RepeatRateChanged -= eh);
            }

            remove
            {
                this._RepeatRateChanged -= WeakEventHandler.Unregister(this._RepeatRateChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the AV mute mode setting.
        /// </summary>
        public ContactTallySettingVM AVMuteMode
        {
            get
            {
                return this._AVMuteMode;
            }

            set
            {
                // Same setter sequence. The group switch handler reads this property on each call,
                // so it writes to whichever AVMuteMode instance is current.
                if (!object.ReferenceEquals(this._AVMuteMode, value))
                {
                    ContactTallySettingVM oldValue = this._AVMuteMode;
                    var changingArgs = new PropertyChangingArgs<ContactTallySettingVM>(oldValue, value);
                    this._AVMuteModeChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._AVMuteMode = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._AVMuteModeChanged?.Invoke(this, new PropertyChangedArgs<ContactTallySettingVM>(oldValue, this._AVMuteMode));
                    this.RaisePropertyChanged(() => this.AVMuteMode);
                }
            }
        }

        /// <summary>
        /// Weak changing event for AVMuteMode, using the same pattern.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ContactTallySettingVM>> AVMuteModeChangingWeak
        {
            add
            {
                this._AVMuteModeChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ContactTallySettingVM>>(value, eh => this._AVMuteModeChanging -= eh);
            }

            remove
            {
                this._AVMuteModeChanging -= WeakEventHandler.Unregister(this._AVMuteModeChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<ContactTallySettingVM>> AVMuteModeChangedWeak
        {
            add
            {
                this._AVMuteModeChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ContactTallySettingVM>>(value, eh => this._AVMuteModeChanged -= eh);
            }

            remove
            {
                this._AVMuteModeChanged -= WeakEventHandler.Unregister(this._AVMuteModeChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the collection of actions run when the contact toggles on.
        /// </summary>
        public ConfiguredActionCollectionVM ActionCollectionToggleOn
        {
            get
            {
                return this._ActionCollectionToggleOn;
            }

            set
            {
                // Same setter sequence. Command handlers and AddAction compare collections against
                // this property by reference, so after a replacement the old instance no longer
                // matches the On branch.
                if (!object.ReferenceEquals(this._ActionCollectionToggleOn, value))
                {
                    ConfiguredActionCollectionVM oldValue = this._ActionCollectionToggleOn;
                    var changingArgs = new PropertyChangingArgs<ConfiguredActionCollectionVM>(oldValue, value);
                    this._ActionCollectionToggleOnChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._ActionCollectionToggleOn = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ActionCollectionToggleOnChanged?.Invoke(this, new PropertyChangedArgs<ConfiguredActionCollectionVM>(oldValue, this._ActionCollectionToggleOn));
                    this.RaisePropertyChanged(() => this.ActionCollectionToggleOn);
                }
            }
        }

        /// <summary>
        /// Weak changing event for ActionCollectionToggleOn, typed with
        /// ConfiguredActionCollectionVM arguments.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> ActionCollectionToggleOnChangingWeak
        {
            add
            {
                this._ActionCollectionToggleOnChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ConfiguredActionCollectionVM>>(value, eh => this._ActionCollectionToggleOnChanging -= eh);
            }

            remove
            {
                this._ActionCollectionToggleOnChanging -= WeakEventHandler.Unregister(this._ActionCollectionToggleOnChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> ActionCollectionToggleOnChangedWeak
        {
            add
            {
                this._ActionCollectionToggleOnChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ConfiguredActionCollectionVM>>(value, eh => this._ActionCollectionToggleOnChanged -= eh);
            }

            remove
            {
                this._ActionCollectionToggleOnChanged -= WeakEventHandler.Unregister(this._ActionCollectionToggleOnChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the collection of actions run when the contact toggles off.
        /// </summary>
        public ConfiguredActionCollectionVM ActionCollectionToggleOff
        {
            get
            {
                return this._ActionCollectionToggleOff;
            }

            set
            {
                // Same setter sequence. After a replacement, MoveUp, MoveDown and AddAction route
                // the new instance to the device Off list, because they compare against this
                // property.
                if (!object.ReferenceEquals(this._ActionCollectionToggleOff, value))
                {
                    ConfiguredActionCollectionVM oldValue = this._ActionCollectionToggleOff;
                    var changingArgs = new PropertyChangingArgs<ConfiguredActionCollectionVM>(oldValue, value);
                    this._ActionCollectionToggleOffChanging?.Invoke(this, changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    this._ActionCollectionToggleOff = value;
                    if (this.IsDisposing || this.IsDisposed)
                    {
                        return;
                    }

                    this._ActionCollectionToggleOffChanged?.Invoke(this, new PropertyChangedArgs<ConfiguredActionCollectionVM>(oldValue, this._ActionCollectionToggleOff));
                    this.RaisePropertyChanged(() => this.ActionCollectionToggleOff);
                }
            }
        }

        /// <summary>
        /// Weak changing event for ActionCollectionToggleOff, using the same MakeWeak and
        /// Unregister pair.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> ActionCollectionToggleOffChangingWeak
        {
            add
            {
                this._ActionCollectionToggleOffChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<ConfiguredActionCollectionVM>>(value, eh => this._ActionCollectionToggleOffChanging -= eh);
            }

            remove
            {
                this._ActionCollectionToggleOffChanging -= WeakEventHandler.Unregister(this._ActionCollectionToggleOffChanging, value);
            }
        }

        /// <summary>
        /// Weak changed event for ActionCollectionToggleOff. It fires only on a non-cancelled
        /// replacement while the view model is not disposing.
        /// </summary>
        public event EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> ActionCollectionToggleOffChangedWeak
        {
            add
            {
                this._ActionCollectionToggleOffChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<ConfiguredActionCollectionVM>>(value, eh => this._ActionCollectionToggleOffChanged -= eh);
            }

            remove
            {
                this._ActionCollectionToggleOffChanged -= WeakEventHandler.Unregister(this._ActionCollectionToggleOffChanged, value);
            }
        }

        #endregion
    }
}
