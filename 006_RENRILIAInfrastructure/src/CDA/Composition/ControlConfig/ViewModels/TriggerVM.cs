/*
 * Holds the editable state of one device trigger for a configuration screen and keeps two action
 * lists in step: the device trigger's SelectedActions and the view-side
 * ConfiguredActionCollectionVM. The constructor copies index, ID, description and selected actions
 * from the ITrigger, then wires the add, move-up and move-down commands and the collection's own
 * move and remove events to shared handlers. Every add, remove and move edits the device list
 * first and the view list second, which keeps positions in the two lists matching as long as they
 * start matched. AvailableActions must be assigned by the caller before AddActionTabs builds the
 * category tabs from it, and CleanUp detaches the collection events before the base cleanup runs.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters;
using Lanterex.CDA.Subsystem;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lanterex.CDA.Parameter;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    /// <summary>
    /// Represents a view model for an action configuration. Provides functionality to configure actions for a trigger signal.
    /// Contains presenters and view models for the actions involved in this configuration step.
    /// </summary>
    [Snippets.SnippetPropVM(propertyName = nameof(Index), type = "int")]
    [Snippets.SnippetPropVM(propertyName = nameof(ID), type = "StringParameterVM")]
    [Snippets.SnippetPropVM(propertyName = nameof(Description), type = "StringParameterVM")]
    [Snippets.SnippetPropVM(propertyName = nameof(AvailableActions), type = "ObservableCollection<ActionCollectionVM>")]
    [Snippets.SnippetPropVM(propertyName = nameof(ActionCollection), type = "ConfiguredActionCollectionVM")]
    [Snippets.SnippetPropVM(propertyName = nameof(IsVisible), type = "BooleanParameterVM")]
    public class TriggerVM : ViewModelBase
    {
        /// <summary>
        /// Gets the command for adding an action.
        /// </summary>
        public CommandControl AddActionCommand { get; set; }
        /// <summary>
        /// Gets the command for moving the action up the list.
        /// </summary>
        public CommandControl MoveUpCommand { get; set; }
        /// <summary>
        /// Gets the command for moving the action down in the list.
        /// </summary>
        public CommandControl MoveDownCommand { get; set; }

        /// <summary>
        /// Gets or sets the collection of action tabs.
        /// </summary>
        private ObservableCollection<ICommandContentItem> actionTabs = new ObservableCollection<ICommandContentItem>();
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged; AddActionTabs instead clears and
        /// refills the existing instance, which a bound view sees through the collection's own
        /// change notifications.
        /// </summary>
        public ObservableCollection<ICommandContentItem> ActionTabs
        {
            get { return actionTabs; }
            set
            {
                if (actionTabs != value)
                {
                    actionTabs = value;
                    RaisePropertyChanged(() => ActionTabs);
                }
            }
        }

        /// <summary>
        /// Gets or sets the currently selected action tab.
        /// </summary>
        private ICommandContentItem selectedActionTab;
        /// <summary>
        /// Set to the first tab by AddActionTabs; AddAction reads the chosen available action from
        /// this tab's presenter, so while it is null adding an action does nothing.
        /// </summary>
        public ICommandContentItem SelectedActionTab
        {
            get
            {
                return selectedActionTab;
            }
            set
            {
                if (selectedActionTab != value)
                {
                    selectedActionTab = value;
                    RaisePropertyChanged(() => SelectedActionTab);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of action tabs on the device.
        /// </summary>
        private ObservableCollection<ICommandContentItem> actionTabsOnDevice = new ObservableCollection<ICommandContentItem>();
        /// <summary>
        /// Filled in parallel with ActionTabs, one entry per category at the same position, but
        /// each entry's presenter is built with false instead of true.
        /// </summary>
        public ObservableCollection<ICommandContentItem> ActionTabsOnDevice
        {
            get { return actionTabsOnDevice; }
            set
            {
                if (actionTabsOnDevice != value)
                {
                    actionTabsOnDevice = value;
                    RaisePropertyChanged(() => ActionTabsOnDevice);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected action tab on the device.
        /// </summary>
        private ICommandContentItem selectedActionTabOnDevice;
        /// <summary>
        /// Set alongside SelectedActionTab whenever the tabs are rebuilt and at least one category
        /// produced a tab.
        /// </summary>
        public ICommandContentItem SelectedActionTabOnDevice
        {
            get
            {
                return selectedActionTabOnDevice;
            }
            set
            {
                if (selectedActionTabOnDevice != value)
                {
                    selectedActionTabOnDevice = value;
                    RaisePropertyChanged(() => SelectedActionTabOnDevice);
                }
            }
        }

        /// <summary>
        /// Backing field for Index; it holds 0 until InstantiateProperties copies the device
        /// trigger's index.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Subscribers are not stored directly: MakeWeak wraps the handler and receives a callback
        /// that can remove that wrapper from _IndexChanging later.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<int>> IndexChangingWeak
        {
            add
            {
                _IndexChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IndexChanging -= eh);
            }
            remove
            {
                // Removal goes through Unregister because the invocation list holds the wrapper
                // built in add, not the handler passed in here.
                _IndexChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IndexChanging, value);
            }
        }

        /// <summary>
        /// Raised by the Index setter before the value changes; a handler may set Cancel on the
        /// args to veto the change.
        /// </summary>
        private event EventHandler<PropertyChangingArgs<int>> _IndexChanging;
        public event EventHandler<PropertyChangedArgs<int>> IndexChangedWeak
        {
            add
            {
                _IndexChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IndexChanged -= eh);
            }
            remove
            {
                _IndexChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IndexChanged, value);
            }
        }

        /// <summary>
        /// Raised only after a change has been stored and while the object is neither disposing nor
        /// disposed.
        /// </summary>
        private event EventHandler<PropertyChangedArgs<int>> _IndexChanged;
        public int Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                // Assigning the current value is a no-op with no changing, changed or
                // PropertyChanged notification. Example: a DeviceTrigger.Index of 0 on a new
                // instance fires nothing, since the field already holds 0.
                if (this._Index != value)
                {
                    int oldValue = this._Index;
                    PropertyChangingArgs<int> e = new PropertyChangingArgs<int>(oldValue, value);
                    if (_IndexChanging != null)
                    {
                        _IndexChanging(this, e);
                    }
                    // A vetoed change leaves _Index untouched and raises nothing further.
                    if (e.Cancel)
                    {
                        return;
                    }
                    this._Index = value;
                    // During or after disposal the new value is still stored, but no listener is
                    // notified.
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_IndexChanged != null)
                    {
                        // The changed args carry the old value captured before the store, for
                        // example 2 and 3 when the index goes from 2 to 3.
                        _IndexChanged(this, new PropertyChangedArgs<int>(oldValue, this._Index));
                    }
                    RaisePropertyChanged(() => Index);
                }
            }
        }

        /// <summary>
        /// Gets the device trigger associated with this configuration step.
        /// </summary>
        public ITrigger DeviceTrigger { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerVM"/> class.
        /// </summary>
        /// <param name="trigger">The device trigger.</param>
        public TriggerVM(ITrigger trigger)
        {
            // The trigger is stored first because every initialiser below reads from it; a null
            // trigger makes InstantiateProperties throw a NullReferenceException.
            DeviceTrigger = trigger;

            // InstantiateProperties must run before SubscribetoEvents, which attaches handlers to
            // the ActionCollection created there.
            InstantiateProperties();
            InitializeCommands();
            InitializeDictionaries();
            SubscribetoEvents();
        }

        /// <summary>
        /// Instantiates the properties of the TriggerVM class.
        /// </summary>
        private void InstantiateProperties()
        {
            // These assignments go through the property setters, so the notification path runs
            // during construction, before any outside code has had a chance to subscribe to the
            // weak events.
            Index = DeviceTrigger.Index;
            // Visibility starts as true, from a new BooleanParameter rather than a value read from
            // the device trigger.
            IsVisible = Disposable(new BooleanParameterVM(new BooleanParameter(true)));
            ID = Disposable(new StringParameterVM(DeviceTrigger.ID));
            Description = Disposable(new StringParameterVM(DeviceTrigger.Description));
            // The view collection is built from the same SelectedActions object that AddAction,
            // RemoveAction and the move methods later edit on the device side.
            ActionCollection = Disposable(new ConfiguredActionCollectionVM(DeviceTrigger.SelectedActions));
        }

        /// <summary>
        /// Initializes the dictionaries used in the TriggerVM class.
        /// </summary>
        private void InitializeDictionaries()
        {
        }

        /// <summary>
        /// Initializes the commands used in the TriggerVM class.
        /// </summary>
        private void InitializeCommands()
        {
            // Each command forwards to a private handler that ignores its parameter and works on
            // ActionCollection.
            AddActionCommand = new CommandControl();
            AddActionCommand.CommandReceiver = new CommandReceiverDelegate(AddActionHandler);
            MoveUpCommand = new CommandControl();
            MoveUpCommand.CommandReceiver = new CommandReceiverDelegate(MoveUpHandler);
            MoveDownCommand = new CommandControl();
            MoveDownCommand.CommandReceiver = new CommandReceiverDelegate(MoveDownHandler);
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribetoEvents()
        {
            // The collection's own row move and remove requests take the same MoveUp, MoveDown and
            // RemoveAction paths as the commands, so overrides of the virtual move methods apply
            // to both sources.
            ActionCollection.MoveRowUpAction += ActionCollection_MoveRowUpAction;
            ActionCollection.MoveRowDownAction += ActionCollection_MoveRowDownAction;
            ActionCollection.RemoveSelectionAction += ActionCollection_RemoveSelectionAction;
        }

        /// <summary>
        /// Handles the MoveRowUpAction event of the ActionCollection.
        /// </summary>
        private void ActionCollection_MoveRowUpAction(object sender, EventArgs e)
        {
            MoveUp(ActionCollection);
        }

        /// <summary>
        /// Handles the MoveRowDownAction event of the ActionCollection.
        /// </summary>
        private void ActionCollection_MoveRowDownAction(object sender, EventArgs e)
        {
            MoveDown(ActionCollection);
        }

        /// <summary>
        /// Handles the RemoveSelectionAction event of the ActionCollection.
        /// </summary>
        private void ActionCollection_RemoveSelectionAction(object sender, EventArgs e)
        {
            // RemoveAction is not virtual, so removal requested by the collection behaves the same
            // in every derived class.
            RemoveAction(ActionCollection);
        }

        /// <summary>
        /// Gets the ConfiguredActionVM object with the specified ID.
        /// </summary>
        /// <param name="actionVMs">The actions to search.</param>
        /// <param name="id">The ID of the action.</param>
        protected ConfiguredActionVM GetActionVM(ObservableCollection<ConfiguredActionVM> actionVMs, string id)
        {
            // Linear search that returns the first view model whose ActionInAvailable ID matches;
            // entries with no ActionInAvailable are skipped, and null comes back when nothing
            // matches or the collection is empty.
            foreach (ConfiguredActionVM actionVM in actionVMs)
            {
                if (actionVM.ActionInAvailable != null && actionVM.ActionInAvailable.ID.Value == id)
                {
                    return actionVM;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds an action to the collection.
        /// </summary>
        /// <param name="actionCollectionVM">The collection to add the action to.</param>
        protected virtual void AddAction(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // Adding needs a selected tab whose presenter exposes an ActionCollectionVM; the two
            // casts throw InvalidCastException if the presenter or its view model is of another
            // type.
            if (SelectedActionTab != null)
            {
                ActionVM availableAction = ((ActionCollectionVM)((IPresenter<IViewModel>)SelectedActionTab.Presenter).ViewModel).SelectedAvailableActionUI;

                if (availableAction != null)
                {
                    // The new device action is numbered one past the current count, so with three
                    // configured actions it gets 4. It is created before any confirmation, and if
                    // the user declines it is added to neither list.
                    ConfiguredAction newdeviceAction = new ConfiguredAction(actionCollectionVM.SelectedActions.Count + 1, availableAction.DeviceAction);
                    ConfiguredActionVM newAction = Disposable(new ConfiguredActionVM(newdeviceAction));
                    newAction.ActionInAvailable = availableAction;
                    // Null means no confirmation; it stays null when a dialog is required but
                    // GetPresenter returns none, and in that case nothing is added.
                    bool? result = null;

                    // Only user-defined actions that are not time delays ask for input through a
                    // dialog; every other selected action is accepted at once.
                    if (!availableAction.IsTimeDelay.Value && availableAction.IsUserDefined.Value)
                    {
                        var dialogPresenter = availableAction.GetPresenter(newAction);
                        if (dialogPresenter != null)
                        {
                            // Dialog is set only while ShowDialog runs and is cleared straight
                            // after, whatever the dialog returned.
                            newAction.Dialog = dialogPresenter;
                            result = dialogPresenter.ShowDialog();
                            newAction.Dialog = null;
                        }
                    }
                    else
                    {
                        result = true;
                    }

                    // The bool? from ShowDialog counts only when it is true; false and null both
                    // drop the new action.
                    if (result != null && result.Value)
                    {
                        // The device trigger receives the action first, then the view model saves
                        // its properties, and only then is it added to the view collection.
                        DeviceTrigger.SelectedActions.AddSelectedAction(newdeviceAction);
                        newAction.SaveProperties();

                        actionCollectionVM.AddSelectedAction(newAction);

                        // Raised last so the edit entry of the new action's menu re-evaluates its
                        // enable conditions once the action is in the list.
                        newAction.ActionMenu.EditAction.EnableConditions.RaiseConditionsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the AddActionHandler event.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void AddActionHandler(object param)
        {
            // Goes through the virtual AddAction, so a derived class can change how an action is
            // added without touching the command wiring.
            AddAction(ActionCollection);
        }

        /// <summary>
        /// Removes the selected action from the action collection.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection view model.</param>
        protected void RemoveAction(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // Nothing happens with no selection, and an action flagged HasInactivity cannot be
            // removed this way. The device entry is removed before the view entry, using the
            // DeviceAction of the same selected view model.
            if (actionCollectionVM.SelectedActionUI != null && !actionCollectionVM.SelectedActionUI.HasInactivity.Value)
            {
                DeviceTrigger.SelectedActions.RemoveSelectedAction(actionCollectionVM.SelectedActionUI.DeviceAction);
                actionCollectionVM.RemoveSelectedAction(actionCollectionVM.SelectedActionUI);
            }   
        }

        /// <summary>
        /// Moves the selected action up in the collection.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection view model.</param>
        protected virtual void MoveUp(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // With no selected action the method returns without changing anything, including the
            // selection.
            if (actionCollectionVM.SelectedActionUI != null)
            {
                // The selection is saved here and reassigned after the swap so the moved action is
                // still the selected one when the method ends.
                ConfiguredActionVM selectedActionUI = actionCollectionVM.SelectedActionUI;
                for (int i = 0; i < actionCollectionVM.SelectedActions.Count; i++)
                {
                    if (actionCollectionVM.SelectedActions[i] == actionCollectionVM.SelectedActionUI)
                    {
                        // An action with HasInactivity at position 0 stays first, and nothing may
                        // move above it. Example: in [inactivity, A, B], choosing B (i = 2) swaps
                        // it with A, while choosing A (i = 1) leaves the list as it is.
                        if (actionCollectionVM.SelectedActions[0].HasInactivity.Value)
                        {
                            if (i > 1)
                            {
                                // The device list is told to move the entry at i up, identified by
                                // the ID of the available action the view model was made from,
                                // before the two view entries are swapped.
                                DeviceTrigger.SelectedActions.Moveup(i,actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                                var temp = actionCollectionVM.SelectedActions[i - 1];
                                actionCollectionVM.SelectedActions[i - 1] = actionCollectionVM.SelectedActions[i];
                                actionCollectionVM.SelectedActions[i] = temp;
                            }
                        }
                        else
                        {
                            // Without a pinned first entry any action but the first can move up;
                            // at i = 0 nothing changes.
                            if (i > 0)
                            {
                                DeviceTrigger.SelectedActions.Moveup(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                                var temp = actionCollectionVM.SelectedActions[i - 1];
                                actionCollectionVM.SelectedActions[i - 1] = actionCollectionVM.SelectedActions[i];
                                actionCollectionVM.SelectedActions[i] = temp;
                            }
                        }
                        // The search stops at the first position holding the selected action,
                        // whether or not a swap happened.
                        break;
                    }
                }
                actionCollectionVM.SelectedActionUI = selectedActionUI;
            }
        }

        /// <summary>
        /// Handles the MoveUpHandler event.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void MoveUpHandler(object param)
        {
            MoveUp(ActionCollection);
        }

        /// <summary>
        /// Moves the action collection one step down.
        /// </summary>
        /// <param name="actionCollectionVM">The action collection view model.</param>
        protected virtual void MoveDown(ConfiguredActionCollectionVM actionCollectionVM)
        {
            // MoveDown mirrors MoveUp: with no selection nothing changes.
            if (actionCollectionVM.SelectedActionUI != null)
            {
                ConfiguredActionVM selectedActionUI = actionCollectionVM.SelectedActionUI;
                for (int i = 0; i < actionCollectionVM.SelectedActions.Count; i++)
                {
                    if (actionCollectionVM.SelectedActions[i] == actionCollectionVM.SelectedActionUI)
                    {
                        // An action with HasInactivity never moves down, and the last entry cannot
                        // move further. Example: with four actions, the one at i = 3 fails the i <
                        // Count - 1 test (3 < 3) and stays put.
                        if (!actionCollectionVM.SelectedActions[i].HasInactivity.Value && i < actionCollectionVM.SelectedActions.Count - 1)
                        {
                            // Device list first, then a swap of the view entries at i and i + 1,
                            // the same order MoveUp uses.
                            DeviceTrigger.SelectedActions.Movedown(i, actionCollectionVM.SelectedActionUI.ActionInAvailable.ID.Value);
                            var temp = actionCollectionVM.SelectedActions[i + 1];
                            actionCollectionVM.SelectedActions[i + 1] = actionCollectionVM.SelectedActions[i];
                            actionCollectionVM.SelectedActions[i] = temp;
                        }
                        break;
                    }
                }
                // Restores the selection captured before the swap.
                actionCollectionVM.SelectedActionUI = selectedActionUI;
            }
        }

        /// <summary>
        /// Handles the MoveDownHandler event.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void MoveDownHandler(object param)
        {
            MoveDown(ActionCollection);
        }

        /// <summary>
        /// Adds the action tabs.
        /// </summary>
        public void AddActionTabs()
        {
            // Both tab lists are cleared first, so calling this again rebuilds them rather than
            // adding duplicates. AvailableActions must be set beforehand, since a null collection
            // makes the foreach throw.
            ActionTabs.Clear();
            ActionTabsOnDevice.Clear();

            foreach (var availableAction in AvailableActions)
            {
                // Categories flagged IsInactivity get no tab, so the inactivity action is never
                // offered for adding through the tabs.
                if (!availableAction.IsInactivity)
                {
                    // Each category yields two tabs with the same header; the presenters differ
                    // only in the boolean passed to ActionCollectionPresenter, true for ActionTabs
                    // and false for ActionTabsOnDevice.
                    var actionContentItem = Disposable(new CommandContentItemVM
                    {
                        Header = availableAction.Category,
                        Presenter = Disposable(new ActionCollectionPresenter(availableAction, true))
                    });
                    ActionTabs.Add(actionContentItem);

                    var actionContentItemOnDevice = Disposable(new CommandContentItemVM
                    {
                        Header = availableAction.Category,
                        Presenter = Disposable(new ActionCollectionPresenter(availableAction, false))
                    });
                    ActionTabsOnDevice.Add(actionContentItemOnDevice);
                }
            }

            // Both lists gain an entry on each pass, so they have the same count and index 0
            // exists in ActionTabsOnDevice whenever it exists in ActionTabs. With no eligible
            // category the previous selections are left as they were.
            if (ActionTabs.Count > 0)
            {
                SelectedActionTab = ActionTabs[0];
                SelectedActionTabOnDevice = ActionTabsOnDevice[0];
            }
        }

        /// <summary>
        /// Updates the selected actions on the device.
        /// </summary>
        public virtual void UpdateSelectedActionsOnDevice()
        {
            // Hands the current AvailableActions to the collection view model, which does the
            // update; virtual so a derived trigger can replace it.
            ActionCollection.UpdateSelectedActionsOnDevice(AvailableActions);   
        }

        /// <summary>
        /// Cancels the selected actions.
        /// </summary>
        public virtual void CancelSelectedActions()
        {
            // Passes the current AvailableActions to the collection view model so it can undo
            // pending changes against them; virtual like the update method.
            ActionCollection.CancelSelectedActions(AvailableActions);
        }

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            // Detaches the three handlers attached in SubscribetoEvents from the current
            // ActionCollection.
            ActionCollection.MoveRowUpAction -= ActionCollection_MoveRowUpAction;
            ActionCollection.MoveRowDownAction -= ActionCollection_MoveRowDownAction;
            ActionCollection.RemoveSelectionAction -= ActionCollection_RemoveSelectionAction;
        }

        /// <summary>
        /// Cleans up the TriggerVM class.
        /// </summary>
        protected override void CleanUp()
        {
            // Without this step the collection's events would keep references to this view model
            // after cleanup.
            UnsubscribeFromEvents();

            base.CleanUp();
        }

        /// <summary>
        /// ID, Description, AvailableActions, ActionCollection and IsVisible follow the same
        /// pattern as Index: a cancellable changing event, the store, then changed and
        /// PropertyChanged notifications unless disposing.
        /// </summary>
        private StringParameterVM _ID;
        /// <summary>
        /// As with Index, handlers are wrapped by MakeWeak on add and located through Unregister on
        /// remove.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<StringParameterVM>> IDChangingWeak
        {
            add
            {
                _IDChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IDChanging -= eh);
            }
            remove
            {
                _IDChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IDChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<StringParameterVM>> _IDChanging;
        public event EventHandler<PropertyChangedArgs<StringParameterVM>> IDChangedWeak
        {
            add
            {
                _IDChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IDChanged -= eh);
            }
            remove
            {
                _IDChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IDChanged, value);
            }
        }

        private event EventHandler<PropertyChangedArgs<StringParameterVM>> _IDChanged;
        public StringParameterVM ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                if (this._ID != value)
                {
                    StringParameterVM oldValue = this._ID;
                    PropertyChangingArgs<StringParameterVM> e = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    if (_IDChanging != null)
                    {
                        _IDChanging(this, e);
                    }
                    if (e.Cancel)
                    {
                        return;
                    }
                    this._ID = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_IDChanged != null)
                    {
                        _IDChanged(this, new PropertyChangedArgs<StringParameterVM>(oldValue, this._ID));
                    }
                    RaisePropertyChanged(() => ID);
                }
            }
        }

        /// <summary>
        /// Backing field for the editable description, filled from DeviceTrigger.Description in the
        /// constructor.
        /// </summary>
        private StringParameterVM _Description;
        public event EventHandler<PropertyChangingArgs<StringParameterVM>> DescriptionChangingWeak
        {
            add
            {
                _DescriptionChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _DescriptionChanging -= eh);
            }
            remove
            {
                _DescriptionChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_DescriptionChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<StringParameterVM>> _DescriptionChanging;
        public event EventHandler<PropertyChangedArgs<StringParameterVM>> DescriptionChangedWeak
        {
            add
            {
                _DescriptionChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _DescriptionChanged -= eh);
            }
            remove
            {
                _DescriptionChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_DescriptionChanged, value);
            }
        }

        private event EventHandler<PropertyChangedArgs<StringParameterVM>> _DescriptionChanged;
        public StringParameterVM Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if (this._Description != value)
                {
                    StringParameterVM oldValue = this._Description;
                    PropertyChangingArgs<StringParameterVM> e = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    if (_DescriptionChanging != null)
                    {
                        _DescriptionChanging(this, e);
                    }
                    if (e.Cancel)
                    {
                        return;
                    }
                    this._Description = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_DescriptionChanged != null)
                    {
                        _DescriptionChanged(this, new PropertyChangedArgs<StringParameterVM>(oldValue, this._Description));
                    }
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, AvailableActions is not set by the constructor; it stays
        /// null until a caller assigns it, and AddActionTabs, UpdateSelectedActionsOnDevice and
        /// CancelSelectedActions all read it.
        /// </summary>
        private ObservableCollection<ActionCollectionVM> _AvailableActions;
        public event EventHandler<PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>> AvailableActionsChangingWeak
        {
            add
            {
                _AvailableActionsChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _AvailableActionsChanging -= eh);
            }
            remove
            {
                _AvailableActionsChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_AvailableActionsChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>> _AvailableActionsChanging;
        public event EventHandler<PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>> AvailableActionsChangedWeak
        {
            add
            {
                _AvailableActionsChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _AvailableActionsChanged -= eh);
            }
            remove
            {
                _AvailableActionsChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_AvailableActionsChanged, value);
            }
        }

        private event EventHandler<PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>> _AvailableActionsChanged;
        public ObservableCollection<ActionCollectionVM> AvailableActions
        {
            get
            {
                return this._AvailableActions;
            }
            set
            {
                // Only assigning a different collection instance reaches the notification path;
                // adding to or removing from the existing collection does not pass through this
                // setter.
                if (this._AvailableActions != value)
                {
                    ObservableCollection<ActionCollectionVM> oldValue = this._AvailableActions;
                    PropertyChangingArgs<ObservableCollection<ActionCollectionVM>> e = new PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>(oldValue, value);
                    if (_AvailableActionsChanging != null)
                    {
                        _AvailableActionsChanging(this, e);
                    }
                    if (e.Cancel)
                    {
                        return;
                    }
                    this._AvailableActions = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_AvailableActionsChanged != null)
                    {
                        _AvailableActionsChanged(this, new PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>(oldValue, this._AvailableActions));
                    }
                    RaisePropertyChanged(() => AvailableActions);
                }
            }
        }

        /// <summary>
        /// Backing field for the view-side list of configured actions, created in
        /// InstantiateProperties; the add, remove and move methods all work on it.
        /// </summary>
        private ConfiguredActionCollectionVM _ActionCollection;
        public event EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> ActionCollectionChangingWeak
        {
            add
            {
                _ActionCollectionChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _ActionCollectionChanging -= eh);
            }
            remove
            {
                _ActionCollectionChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_ActionCollectionChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<ConfiguredActionCollectionVM>> _ActionCollectionChanging;
        public event EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> ActionCollectionChangedWeak
        {
            add
            {
                _ActionCollectionChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _ActionCollectionChanged -= eh);
            }
            remove
            {
                _ActionCollectionChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_ActionCollectionChanged, value);
            }
        }

        private event EventHandler<PropertyChangedArgs<ConfiguredActionCollectionVM>> _ActionCollectionChanged;
        public ConfiguredActionCollectionVM ActionCollection
        {
            get
            {
                return this._ActionCollection;
            }
            set
            {
                if (this._ActionCollection != value)
                {
                    ConfiguredActionCollectionVM oldValue = this._ActionCollection;
                    PropertyChangingArgs<ConfiguredActionCollectionVM> e = new PropertyChangingArgs<ConfiguredActionCollectionVM>(oldValue, value);
                    if (_ActionCollectionChanging != null)
                    {
                        _ActionCollectionChanging(this, e);
                    }
                    if (e.Cancel)
                    {
                        return;
                    }
                    this._ActionCollection = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_ActionCollectionChanged != null)
                    {
                        _ActionCollectionChanged(this, new PropertyChangedArgs<ConfiguredActionCollectionVM>(oldValue, this._ActionCollection));
                    }
                    RaisePropertyChanged(() => ActionCollection);
                }
            }
        }

        /// <summary>
        /// Backing field for the visibility flag, which starts as a BooleanParameterVM over true.
        /// </summary>
        private BooleanParameterVM _IsVisible;
        public event EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsVisibleChangingWeak
        {
            add
            {
                _IsVisibleChanging += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IsVisibleChanging -= eh);
            }
            remove
            {
                _IsVisibleChanging -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IsVisibleChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsVisibleChanging;
        public event EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsVisibleChangedWeak
        {
            add
            {
                _IsVisibleChanged += RENRILIA.Infrastructure.Helpers.WeakEventHandler.MakeWeak(value, eh => _IsVisibleChanged -= eh);
            }
            remove
            {
                _IsVisibleChanged -= RENRILIA.Infrastructure.Helpers.WeakEventHandler.Unregister(_IsVisibleChanged, value);
            }
        }

        private event EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsVisibleChanged;
        public BooleanParameterVM IsVisible
        {
            get
            {
                return this._IsVisible;
            }
            set
            {
                if (this._IsVisible != value)
                {
                    BooleanParameterVM oldValue = this._IsVisible;
                    PropertyChangingArgs<BooleanParameterVM> e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    if (_IsVisibleChanging != null)
                    {
                        _IsVisibleChanging(this, e);
                    }
                    if (e.Cancel)
                    {
                        return;
                    }
                    // As in the other setters, the value is stored before the disposal check, so a
                    // late assignment still changes what the getter returns.
                    this._IsVisible = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_IsVisibleChanged != null)
                    {
                        _IsVisibleChanged(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, this._IsVisible));
                    }
                    RaisePropertyChanged(() => IsVisible);
                }
            }
        }
    }
}
