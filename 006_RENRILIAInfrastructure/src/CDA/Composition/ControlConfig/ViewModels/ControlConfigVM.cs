/*
 * Mirrors a device's CEC list (triggers, contact tallies and grouped actions) into observable
 * collections and tab items for a main view and an edit dialog that share this view model. The
 * constructor stores the device objects, creates the collections and commands, and subscribes to
 * the CEC list's list, map and upload-completion events. Each list update posts RebuildTriggers to
 * the UI thread, which clears and refills every collection in place. Edits happen in the dialog;
 * Upload runs the CEC list's upload command, and the completion handler either commits each
 * trigger's pending settings or reverts them and reports an error, then closes the dialog. Contact
 * tallies entering or leaving None mode have their tabs removed or reinserted in index order, and
 * CleanUp detaches the subscriptions.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Contracts;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Contracts.Flags;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels.Flags;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Core;
using Lanterex.CDA.Parameter;
using Lanterex.CDA.Subsystem;
using Snippets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    /// <summary>
    /// Each attribute names a property that is implemented by hand in the Generated Props region,
    /// with weak Changing and Changed events and a cancellable setter.
    /// </summary>
    [SnippetPropVM(propertyName = "ContactTallies", type = "ObservableCollection<ContactTallyVM>")]
    [SnippetPropVM(propertyName = "Triggers", type = "ObservableCollection<TriggerVM>")]
    [SnippetPropVM(propertyName = "SelectedTrigger", type = "TriggerVM")]
    [SnippetPropVM(propertyName = "EditSelectedTrigger", type = "TriggerVM")]
    [SnippetPropVM(propertyName = "AvailableActions", type = "ObservableCollection<ActionCollectionVM>")]
    [SnippetPropVM(propertyName = "MainWindowSelectedTabIndex", type = "int")]
    [SnippetPropVM(propertyName = "DialogSelectedTabIndex", type = "int")]
    [SnippetPropVM(propertyName = "CECCommunication", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "CECDevicePulled", type = "BooleanParameterVM")]
    public class ControlConfigVM : RENRILIA.Infrastructure.ViewModels.ViewModelBase
    {
        /// <summary>
        /// Created on the first Edit and reused after that. It stays null until then, which is why
        /// the Cancel and upload-completion handlers check it before closing.
        /// </summary>
        private ControlConfigDialogPresenter ControlConfigDialog;

        /// <summary>
        /// Tab positions inside the dialog. NextHandler and BackHandler set DialogSelectedTabIndex
        /// to the matching literals 1 and 0.
        /// </summary>
        private const int ContactTallyTab = 0;
        private const int ActionTab = 1;

        #region Parameters
        private BooleanParameter _cECCommunication;
        private BooleanParameter _cECPulledfromDevice;
        /// <summary>
        /// Source of the triggers, the action groups, the map and list update events and the upload
        /// command. It is subscribed to in the constructor and unsubscribed from in CleanUp.
        /// </summary>
        private ICECList _deviceCecList;
        /// <summary>
        /// Shows a busy state while an upload runs. StartBusyTask and StopBusyTask are both keyed
        /// on this instance.
        /// </summary>
        private IDeviceStatus _deviceStatus;

        /// <summary>
        /// Never null after construction, because a missing argument is replaced by flags built
        /// with false.
        /// </summary>
        private readonly IControlConfigViewFlags _controlConfigViewFlags;
        #endregion

        #region Props
        /// <summary>
        /// EditCommand opens the dialog and is enabled only while at least one contact tally
        /// exists. The other commands drive dialog navigation, reverting and uploading.
        /// </summary>
        public CommandControl EditCommand { get; set; }
        public CommandControl NextCommand { get; set; }
        public CommandControl CancelCommand { get; set; }
        public CommandControl BackCommand { get; set; }
        public CommandControl UploadCommand { get; set; }
        public CommandControl CloseCommand { get; set; }
        
        #endregion
        #region Constructor
        /// <summary>
        /// The collections are created before the commands and the event subscriptions. This way
        /// the Edit enable condition and the update handlers never find a null collection.
        /// </summary>
        public ControlConfigVM(
            BooleanParameter cECCommunication,
            BooleanParameter cECPulledfromDevice,
            ICECList deviceCecList,
            IDeviceStatus deviceStatus,
            IControlConfigViewFlags viewFlags = null)
        {
            _cECCommunication = cECCommunication;
            _cECPulledfromDevice = cECPulledfromDevice;
            _deviceCecList = deviceCecList;
            _deviceStatus = deviceStatus;
            // A null viewFlags falls back to a default ControlConfigViewFlags(false), so callers
            // may omit it.
            _controlConfigViewFlags = viewFlags ?? new ControlConfigViewFlags(false);

            InstantiateProperties();
            InitializeCommands();
            InitializeDictionaries();
            SubscribetoEvents();            
        }

        private void InstantiateProperties()
        {
            ContactTallies = new ObservableCollection<ContactTallyVM>();
            Triggers = new ObservableCollection<TriggerVM>();
            AvailableActions = new ObservableCollection<ActionCollectionVM>();
            // These replace the instances created by the field initializers in the Generated Props
            // region. Only the instances assigned here are the ones bound and filled later.
            TriggerTabs = new ObservableCollection<ICommandContentItem>();
            // The two dictionaries keep each contact tally's tab item even while it is hidden from
            // the visible tab lists.
            TriggerTabsDictionary = new Dictionary<ContactTallyVM, ICommandContentItem>();
            EditTriggerTabs = new ObservableCollection<ICommandContentItem>();
            EditTriggerTabsDictionary = new Dictionary<ContactTallyVM, ICommandContentItem>();

            // Both parameter wrappers pass through Disposable, as every child view model and
            // presenter in this class does, before they are stored.
            CECCommunication = Disposable(new BooleanParameterVM(_cECCommunication));
            CECDevicePulled = Disposable(new BooleanParameterVM(_cECPulledfromDevice));
        }

        private void InitializeDictionaries()
        {
        }

        /// <summary>
        /// Each command forwards its execute call to a private handler through a
        /// CommandReceiverDelegate.
        /// </summary>
        private void InitializeCommands()
        {
            EditCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(EditHandler) };
            ((ExtensionCommandControlBase)EditCommand).EnableConditions.AddCondition(new ConditionDelegate(() => ContactTallies.Count > 0));
            NextCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(NextHandler) };
            CancelCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(CancelHandler) };
            CloseCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(CloseHandler) };
            BackCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(BackHandler) };
            UploadCommand = new CommandControl { CommandReceiver = new CommandReceiverDelegate(UploadHandler) };
        }

        /// <summary>
        /// Every subscription made here must be matched in UnsubscribeFromEvents, or the CEC list
        /// keeps this view model reachable after CleanUp.
        /// </summary>
        private void SubscribetoEvents()
        {
            _deviceCecList.CECListUpdated += DeviceCECList_CECListUpdated;
            _deviceCecList.CECMapUpdated += DeviceCECList_CECMapUpdated;
            _deviceCecList.UploadSettingsCommand.Completed += UploadSettingsCommand_Completed;
        }
        #endregion

        #region Commands Handler
        /// <summary>
        /// Creates the dialog presenter on first use with this instance as its view model, so the
        /// dialog binds to the same collections, such as EditTriggerTabs.
        /// </summary>
        private void EditHandler(object param)
        {
            if (ControlConfigDialog == null)
            {
                ControlConfigDialog = Disposable(new ControlConfigDialogPresenter { ViewModel = this });
            }

            // The dialog opens on the tab the main window shows. For example, a main window on tab
            // 1 opens the dialog on tab 1.
            DialogSelectedTabIndex = MainWindowSelectedTabIndex;
            ControlConfigDialog.ShowDialog();
        }

        private void NextHandler(object param)
        {
            DialogSelectedTabIndex = 1;
        }

        /// <summary>
        /// Only closes an open dialog. It does not call CancelChanges itself; reverting pending
        /// edits happens in CloseHandler.
        /// </summary>
        private void CancelHandler(object param)
        {            
            if (ControlConfigDialog != null
                && ControlConfigDialog.IsOpen)
            {
                ControlConfigDialog.CloseDialog();
            }   
        }

        /// <summary>
        /// Reverts pending edits on every trigger. Contact tallies first restore their tally
        /// settings, then every trigger, plain or contact tally, drops its pending action
        /// selections.
        /// </summary>
        private void CancelChanges()
        {
            foreach (TriggerVM t in Triggers)
            {
                if (t is ContactTallyVM)
                    (t as ContactTallyVM).CancelContactTallySettings();

                t.CancelSelectedActions();
            }
        }

        /// <summary>
        /// Reverts pending edits only. Closing the dialog is left to the dialog presenter or to
        /// CancelHandler.
        /// </summary>
        private void CloseHandler(object param)
        {
            CancelChanges();
        }

        private void BackHandler(object param)
        {
            DialogSelectedTabIndex = 0;
        }

        /// <summary>
        /// Starts the upload and marks the device busy. The busy state is cleared in
        /// UploadSettingsCommand_Completed, whatever the outcome.
        /// </summary>
        private void UploadHandler(object param)
        {
            _deviceCecList.UploadSettingsCommand.Execute();
            _deviceStatus.StartBusyTask(this, ResourceLocator.GetResourceString("Msg_SavingCECSettings"));
        }

        /// <summary>
        /// Runs when the CEC list's upload command completes. On success, each trigger's pending
        /// settings and action selections are recorded as the device state. On failure, the same
        /// edits are reverted.
        /// </summary>
        private void UploadSettingsCommand_Completed(CommandParameterEventArgs cpea)
        {
            _deviceStatus.StopBusyTask(this);
            // The success branch mirrors CancelChanges: contact tally settings are handled first,
            // then the selected actions of every trigger.
            if (cpea.Success)
            {
                foreach (TriggerVM t in Triggers)
                {
                    if(t is ContactTallyVM)
                        (t as ContactTallyVM).UpdateContactTallySettingsOnDevice();

                    t.UpdateSelectedActionsOnDevice();
                }
            }
            else
            {
                CancelChanges();

                // The error box appears only if a message box service is registered. Without one,
                // a failed upload only reverts the edits.
                if (ServiceContainer.Instance.IsServiceAvailable<IMessageBoxService>())
                {
                    ServiceContainer.Instance.GetService<IMessageBoxService>().Show(ResourceLocator.GetResourceString("Msg_SaveSelectedActions_Failed"), ResourceLocator.GetResourceString("Title_SelectedActions"), 
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }

            // The dialog is closed after either outcome, but only if it has been created through
            // Edit.
            if (ControlConfigDialog != null)
            {
                ControlConfigDialog.CloseDialog();                
            }
        }
        #endregion


        #region Events
        /// <summary>
        /// The rebuild rewrites collections bound to the view, so it is posted to the UI thread
        /// rather than run directly on the raising thread.
        /// </summary>
        private void DeviceCECList_CECListUpdated(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(RebuildTriggers);
        }

        /// <summary>
        /// Hides or restores a contact tally's tabs when its None mode changes. Entering None mode
        /// removes the tab items from both visible lists but leaves them in the dictionaries, so
        /// they can be put back later.
        /// </summary>
        private void ContactTallyVM_NoneModeChanged(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ContactTallyVM ctvm = sender as ContactTallyVM;

                // When NoneMode is off but GroupSwitchMode or InputGroupMode is on, neither branch
                // runs, and the tabs stay as they are.
                if (ctvm.NoneMode.Value)
                {
                    if (TriggerTabsDictionary.ContainsKey(ctvm))
                    {
                        TriggerTabs.Remove(TriggerTabsDictionary[ctvm]);
                    }

                    if (EditTriggerTabsDictionary.ContainsKey(ctvm))
                    {
                        EditTriggerTabs.Remove(EditTriggerTabsDictionary[ctvm]);
                    }                    
                }
                else if (!ctvm.GroupSwitchMode.Value && !ctvm.InputGroupMode.Value)
                {
                    if (TriggerTabsDictionary.ContainsKey(ctvm))
                    {
                        ICommandContentItem cci = TriggerTabsDictionary[ctvm];
                        // The Contains check keeps a tab from being inserted twice if the event
                        // repeats while the tab is already visible.
                        if (!TriggerTabs.Contains(cci))
                        {
                            // Finds the first visible tab whose trigger Index is greater and
                            // inserts before it, so tabs stay ordered by Index. For example, with
                            // visible indexes 1, 3 and 5, a tally with Index 4 stops at i = 2 and
                            // the result is 1, 3, 4, 5. A tally with an Index above all of them
                            // keeps index = Count and is appended.
                            int index = TriggerTabs.Count;
                            for (int i = 0; i < TriggerTabs.Count; i++)
                            {
                                // Assumes that every tab presenter's view model is a TriggerVM,
                                // which RebuildTriggers guarantees by building every presenter
                                // around one.
                                TriggerVM tvm = TriggerTabs[i].Presenter.ViewModel as TriggerVM;
                                if (ctvm.Index < tvm.Index)
                                {
                                    index = i;
                                    break;
                                }
                            }
                            TriggerTabs.Insert(index, cci);
                        }
                    }

                    // Same ordered reinsertion for the dialog's tab list, which is kept separately
                    // because it uses the edit presenters.
                    if (EditTriggerTabsDictionary.ContainsKey(ctvm))
                    {
                        ICommandContentItem cci = EditTriggerTabsDictionary[ctvm];
                        if (!EditTriggerTabs.Contains(cci))
                        {
                            int index = EditTriggerTabs.Count;
                            for (int i = 0; i < EditTriggerTabs.Count; i++)
                            {
                                TriggerVM tvm = EditTriggerTabs[i].Presenter.ViewModel as TriggerVM;
                                if (ctvm.Index < tvm.Index)
                                {
                                    index = i;
                                    break;
                                }
                            }
                            EditTriggerTabs.Insert(index, cci);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// When the device's CEC map changes, every trigger's action collection is re-resolved
        /// against the current AvailableActions. Contact tallies also refresh their separate
        /// toggle-on and toggle-off collections.
        /// </summary>
        private void DeviceCECList_CECMapUpdated(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                foreach (TriggerVM tl in Triggers)
                {
                    if (tl is ContactTallyVM)
                    {
                        ContactTallyVM ctl = tl as ContactTallyVM;
                        ctl.ActionCollectionToggleOn.CECMapUpdated(AvailableActions);
                        ctl.ActionCollectionToggleOff.CECMapUpdated(AvailableActions);
                    }

                    tl.ActionCollection.CECMapUpdated(AvailableActions);
                }
            });
        }

        /// <summary>
        /// Detaches the device subscriptions and the NoneModeChanged handlers of the tallies that
        /// are in ContactTallies at the time of the call.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            _deviceCecList.CECListUpdated -= DeviceCECList_CECListUpdated;
            _deviceCecList.CECMapUpdated -= DeviceCECList_CECMapUpdated;
            _deviceCecList.UploadSettingsCommand.Completed -= UploadSettingsCommand_Completed;

            foreach (ContactTallyVM ctvm in ContactTallies)
            {
                ctvm.NoneModeChanged-= ContactTallyVM_NoneModeChanged;
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes before the base cleanup runs, so no device event reaches this instance once
        /// disposal has begun.
        /// </summary>
        protected override void CleanUp()
        {
            UnsubscribeFromEvents();
            base.CleanUp();
        }

        #region Generated Props
        /// <summary>
        /// Tabs shown in the main view. Every plain trigger appears here, while a contact tally
        /// appears only when BeInAction allowed it during the rebuild or a None mode change
        /// restored it.
        /// </summary>
        private ObservableCollection<RENRILIA.Infrastructure.Control.ICommandContentItem> triggerTabs = new ObservableCollection<ICommandContentItem>();
        public ObservableCollection<RENRILIA.Infrastructure.Control.ICommandContentItem> TriggerTabs
        {
            get
            { return triggerTabs; }
            set
            {
                if (triggerTabs != value)
                {
                    triggerTabs = value;
                    RaisePropertyChanged(() => TriggerTabs);
                }
            }
        }

        /// <summary>
        /// Holds an entry only for contact tallies, keyed by their view model. Each entry keeps the
        /// main-view tab item even while it is hidden, so ContactTallyVM_NoneModeChanged can
        /// restore it.
        /// </summary>
        public Dictionary<ContactTallyVM, RENRILIA.Infrastructure.Control.ICommandContentItem> TriggerTabsDictionary { get; set; }

        private RENRILIA.Infrastructure.Control.ICommandContentItem selectedTriggerTab;
        public RENRILIA.Infrastructure.Control.ICommandContentItem SelectedTriggerTab
        {
            get
            { return selectedTriggerTab; }
            set
            {
                if (selectedTriggerTab != value)
                {
                    selectedTriggerTab = value;
                    RaisePropertyChanged(() => SelectedTriggerTab);
                }
            }
        }

        
        /// <summary>
        /// Dialog counterpart of TriggerTabs. It is filled under the same rules but with the edit
        /// presenters.
        /// </summary>
        private ObservableCollection<RENRILIA.Infrastructure.Control.ICommandContentItem> editTriggerTabs = new ObservableCollection<ICommandContentItem>();
        public ObservableCollection<RENRILIA.Infrastructure.Control.ICommandContentItem> EditTriggerTabs
        {
            get
            { return editTriggerTabs; }
            set
            {
                if (editTriggerTabs != value)
                {
                    editTriggerTabs = value;
                    RaisePropertyChanged(() => EditTriggerTabs);
                }
            }
        }

        /// <summary>
        /// Dialog counterpart of TriggerTabsDictionary, holding the edit tab item for each contact
        /// tally.
        /// </summary>
        public Dictionary<ContactTallyVM, RENRILIA.Infrastructure.Control.ICommandContentItem> EditTriggerTabsDictionary { get; set; }

        private RENRILIA.Infrastructure.Control.ICommandContentItem editSelectedTriggerTab;
        public RENRILIA.Infrastructure.Control.ICommandContentItem EditSelectedTriggerTab
        {
            get
            { return editSelectedTriggerTab; }
            set
            {
                if (editSelectedTriggerTab != value)
                {
                    editSelectedTriggerTab = value;
                    RaisePropertyChanged(() => EditSelectedTriggerTab);
                }
            }
        }
        
        /// <summary>
        /// Read-only access to the view flags fixed at construction.
        /// </summary>
        public IControlConfigViewFlags ControlConfigViewFlags
        {
            get 
            {
                return _controlConfigViewFlags;
            }
        }

        private ObservableCollection<ContactTallyVM> _ContactTallies;
        /// <summary>
        /// Each added handler is wrapped by WeakEventHandler.MakeWeak together with a callback that
        /// removes the wrapper from the backing event. Removal asks WeakEventHandler.Unregister for
        /// the wrapper that matches the given handler.
        /// </summary>
        public event EventHandler<PropertyChangingArgs<ObservableCollection<ContactTallyVM>>> ContactTalliesChangingWeak
        {
            add
            {
                _ContactTalliesChanging += WeakEventHandler.MakeWeak(value, eh => _ContactTalliesChanging -= eh);
            }
            remove
            {
                _ContactTalliesChanging -= WeakEventHandler.Unregister(_ContactTalliesChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<ObservableCollection<ContactTallyVM>>> _ContactTalliesChanging;

        public event EventHandler<PropertyChangedArgs<ObservableCollection<ContactTallyVM>>> ContactTalliesChangedWeak
        {
            add
            {
                _ContactTalliesChanged += WeakEventHandler.MakeWeak(value, eh => _ContactTalliesChanged -= eh);
            }
            remove
            {
                _ContactTalliesChanged -= WeakEventHandler.Unregister(_ContactTalliesChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<ObservableCollection<ContactTallyVM>>> _ContactTalliesChanged;

        public ObservableCollection<ContactTallyVM> ContactTallies
        {
            get { return _ContactTallies; }
            // The setter compares by reference, raises Changing with the old and new values, and
            // stops if a handler set Cancel. Otherwise it stores the value. While disposing or
            // disposed, it returns after storing without raising Changed or PropertyChanged.
            // Because the collection is only filled and cleared in place after construction, these
            // events fire only when the instance itself is replaced.
            set
            {
                if (_ContactTallies != value)
                {
                    var _ContactTallies_old = _ContactTallies;
                    var _ContactTallies_e = new PropertyChangingArgs<ObservableCollection<ContactTallyVM>>(_ContactTallies_old, value);
                    _ContactTalliesChanging?.Invoke(this, _ContactTallies_e);
                    if (_ContactTallies_e.Cancel) { return; }
                    _ContactTallies = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _ContactTalliesChanged?.Invoke(this, new PropertyChangedArgs<ObservableCollection<ContactTallyVM>>(_ContactTallies_old, _ContactTallies));
                    RaisePropertyChanged(() => ContactTallies);
                }
            }
        }
        private ObservableCollection<TriggerVM> _Triggers;
        public event EventHandler<PropertyChangingArgs<ObservableCollection<TriggerVM>>> TriggersChangingWeak
        {
            add
            {
                _TriggersChanging += WeakEventHandler.MakeWeak(value, eh => _TriggersChanging -= eh);
            }
            remove
            {
                _TriggersChanging -= WeakEventHandler.Unregister(_TriggersChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<ObservableCollection<TriggerVM>>> _TriggersChanging;

        public event EventHandler<PropertyChangedArgs<ObservableCollection<TriggerVM>>> TriggersChangedWeak
        {
            add
            {
                _TriggersChanged += WeakEventHandler.MakeWeak(value, eh => _TriggersChanged -= eh);
            }
            remove
            {
                _TriggersChanged -= WeakEventHandler.Unregister(_TriggersChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<ObservableCollection<TriggerVM>>> _TriggersChanged;

        /// <summary>
        /// Holds every trigger view model built by the last rebuild, plain and contact tally alike.
        /// It uses the same cancellable setter pattern as ContactTallies.
        /// </summary>
        public ObservableCollection<TriggerVM> Triggers
        {
            get { return _Triggers; }
            set
            {
                if (_Triggers != value)
                {
                    var _Triggers_old = _Triggers;
                    var _Triggers_e = new PropertyChangingArgs<ObservableCollection<TriggerVM>>(_Triggers_old, value);
                    _TriggersChanging?.Invoke(this, _Triggers_e);
                    if (_Triggers_e.Cancel) { return; }
                    _Triggers = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _TriggersChanged?.Invoke(this, new PropertyChangedArgs<ObservableCollection<TriggerVM>>(_Triggers_old, _Triggers));
                    RaisePropertyChanged(() => Triggers);
                }
            }
        }
        private TriggerVM _SelectedTrigger;
        public event EventHandler<PropertyChangingArgs<TriggerVM>> SelectedTriggerChangingWeak
        {
            add
            {
                _SelectedTriggerChanging += WeakEventHandler.MakeWeak(value, eh => _SelectedTriggerChanging -= eh);
            }
            remove
            {
                _SelectedTriggerChanging -= WeakEventHandler.Unregister(_SelectedTriggerChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<TriggerVM>> _SelectedTriggerChanging;

        public event EventHandler<PropertyChangedArgs<TriggerVM>> SelectedTriggerChangedWeak
        {
            add
            {
                _SelectedTriggerChanged += WeakEventHandler.MakeWeak(value, eh => _SelectedTriggerChanged -= eh);
            }
            remove
            {
                _SelectedTriggerChanged -= WeakEventHandler.Unregister(_SelectedTriggerChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<TriggerVM>> _SelectedTriggerChanged;

        /// <summary>
        /// Same cancellable setter pattern, here comparing TriggerVM references.
        /// </summary>
        public TriggerVM SelectedTrigger
        {
            get { return _SelectedTrigger; }
            set
            {
                if (_SelectedTrigger != value)
                {
                    var _SelectedTrigger_old = _SelectedTrigger;
                    var _SelectedTrigger_e = new PropertyChangingArgs<TriggerVM>(_SelectedTrigger_old, value);
                    _SelectedTriggerChanging?.Invoke(this, _SelectedTrigger_e);
                    if (_SelectedTrigger_e.Cancel) { return; }
                    _SelectedTrigger = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _SelectedTriggerChanged?.Invoke(this, new PropertyChangedArgs<TriggerVM>(_SelectedTrigger_old, _SelectedTrigger));
                    RaisePropertyChanged(() => SelectedTrigger);
                }
            }
        }
        private TriggerVM _EditSelectedTrigger;
        public event EventHandler<PropertyChangingArgs<TriggerVM>> EditSelectedTriggerChangingWeak
        {
            add
            {
                _EditSelectedTriggerChanging += WeakEventHandler.MakeWeak(value, eh => _EditSelectedTriggerChanging -= eh);
            }
            remove
            {
                _EditSelectedTriggerChanging -= WeakEventHandler.Unregister(_EditSelectedTriggerChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<TriggerVM>> _EditSelectedTriggerChanging;

        public event EventHandler<PropertyChangedArgs<TriggerVM>> EditSelectedTriggerChangedWeak
        {
            add
            {
                _EditSelectedTriggerChanged += WeakEventHandler.MakeWeak(value, eh => _EditSelectedTriggerChanged -= eh);
            }
            remove
            {
                _EditSelectedTriggerChanged -= WeakEventHandler.Unregister(_EditSelectedTriggerChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<TriggerVM>> _EditSelectedTriggerChanged;

        /// <summary>
        /// Dialog counterpart of SelectedTrigger, with the same setter pattern.
        /// </summary>
        public TriggerVM EditSelectedTrigger
        {
            get { return _EditSelectedTrigger; }
            set
            {
                if (_EditSelectedTrigger != value)
                {
                    var _EditSelectedTrigger_old = _EditSelectedTrigger;
                    var _EditSelectedTrigger_e = new PropertyChangingArgs<TriggerVM>(_EditSelectedTrigger_old, value);
                    _EditSelectedTriggerChanging?.Invoke(this, _EditSelectedTrigger_e);
                    if (_EditSelectedTrigger_e.Cancel) { return; }
                    _EditSelectedTrigger = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _EditSelectedTriggerChanged?.Invoke(this, new PropertyChangedArgs<TriggerVM>(_EditSelectedTrigger_old, _EditSelectedTrigger));
                    RaisePropertyChanged(() => EditSelectedTrigger);
                }
            }
        }
        private ObservableCollection<ActionCollectionVM> _AvailableActions;
        public event EventHandler<PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>> AvailableActionsChangingWeak
        {
            add
            {
                _AvailableActionsChanging += WeakEventHandler.MakeWeak(value, eh => _AvailableActionsChanging -= eh);
            }
            remove
            {
                _AvailableActionsChanging -= WeakEventHandler.Unregister(_AvailableActionsChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>> _AvailableActionsChanging;

        public event EventHandler<PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>> AvailableActionsChangedWeak
        {
            add
            {
                _AvailableActionsChanged += WeakEventHandler.MakeWeak(value, eh => _AvailableActionsChanged -= eh);
            }
            remove
            {
                _AvailableActionsChanged -= WeakEventHandler.Unregister(_AvailableActionsChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>> _AvailableActionsChanged;

        /// <summary>
        /// Each TriggerVM receives this same instance during the rebuild. Replacing it through the
        /// setter would leave the existing triggers pointing at the old collection, which is why
        /// RebuildTriggers clears and refills it in place.
        /// </summary>
        public ObservableCollection<ActionCollectionVM> AvailableActions
        {
            get { return _AvailableActions; }
            set
            {
                if (_AvailableActions != value)
                {
                    var _AvailableActions_old = _AvailableActions;
                    var _AvailableActions_e = new PropertyChangingArgs<ObservableCollection<ActionCollectionVM>>(_AvailableActions_old, value);
                    _AvailableActionsChanging?.Invoke(this, _AvailableActions_e);
                    if (_AvailableActions_e.Cancel) { return; }
                    _AvailableActions = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _AvailableActionsChanged?.Invoke(this, new PropertyChangedArgs<ObservableCollection<ActionCollectionVM>>(_AvailableActions_old, _AvailableActions));
                    RaisePropertyChanged(() => AvailableActions);
                }
            }
        }
        private int _MainWindowSelectedTabIndex;
        public event EventHandler<PropertyChangingArgs<int>> MainWindowSelectedTabIndexChangingWeak
        {
            add
            {
                _MainWindowSelectedTabIndexChanging += WeakEventHandler.MakeWeak(value, eh => _MainWindowSelectedTabIndexChanging -= eh);
            }
            remove
            {
                _MainWindowSelectedTabIndexChanging -= WeakEventHandler.Unregister(_MainWindowSelectedTabIndexChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<int>> _MainWindowSelectedTabIndexChanging;

        public event EventHandler<PropertyChangedArgs<int>> MainWindowSelectedTabIndexChangedWeak
        {
            add
            {
                _MainWindowSelectedTabIndexChanged += WeakEventHandler.MakeWeak(value, eh => _MainWindowSelectedTabIndexChanged -= eh);
            }
            remove
            {
                _MainWindowSelectedTabIndexChanged -= WeakEventHandler.Unregister(_MainWindowSelectedTabIndexChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<int>> _MainWindowSelectedTabIndexChanged;

        /// <summary>
        /// Copied into DialogSelectedTabIndex each time Edit opens the dialog.
        /// </summary>
        public int MainWindowSelectedTabIndex
        {
            get { return _MainWindowSelectedTabIndex; }
            set
            {
                if (_MainWindowSelectedTabIndex != value)
                {
                    var _MainWindowSelectedTabIndex_old = _MainWindowSelectedTabIndex;
                    var _MainWindowSelectedTabIndex_e = new PropertyChangingArgs<int>(_MainWindowSelectedTabIndex_old, value);
                    _MainWindowSelectedTabIndexChanging?.Invoke(this, _MainWindowSelectedTabIndex_e);
                    if (_MainWindowSelectedTabIndex_e.Cancel) { return; }
                    _MainWindowSelectedTabIndex = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _MainWindowSelectedTabIndexChanged?.Invoke(this, new PropertyChangedArgs<int>(_MainWindowSelectedTabIndex_old, _MainWindowSelectedTabIndex));
                    RaisePropertyChanged(() => MainWindowSelectedTabIndex);
                }
            }
        }
        private int _DialogSelectedTabIndex;
        public event EventHandler<PropertyChangingArgs<int>> DialogSelectedTabIndexChangingWeak
        {
            add
            {
                _DialogSelectedTabIndexChanging += WeakEventHandler.MakeWeak(value, eh => _DialogSelectedTabIndexChanging -= eh);
            }
            remove
            {
                _DialogSelectedTabIndexChanging -= WeakEventHandler.Unregister(_DialogSelectedTabIndexChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<int>> _DialogSelectedTabIndexChanging;

        public event EventHandler<PropertyChangedArgs<int>> DialogSelectedTabIndexChangedWeak
        {
            add
            {
                _DialogSelectedTabIndexChanged += WeakEventHandler.MakeWeak(value, eh => _DialogSelectedTabIndexChanged -= eh);
            }
            remove
            {
                _DialogSelectedTabIndexChanged -= WeakEventHandler.Unregister(_DialogSelectedTabIndexChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<int>> _DialogSelectedTabIndexChanged;

        /// <summary>
        /// Set to 1 by Next and 0 by Back. As an int, it is compared by value, so setting the
        /// current index raises nothing.
        /// </summary>
        public int DialogSelectedTabIndex
        {
            get { return _DialogSelectedTabIndex; }
            set
            {
                if (_DialogSelectedTabIndex != value)
                {
                    var _DialogSelectedTabIndex_old = _DialogSelectedTabIndex;
                    var _DialogSelectedTabIndex_e = new PropertyChangingArgs<int>(_DialogSelectedTabIndex_old, value);
                    _DialogSelectedTabIndexChanging?.Invoke(this, _DialogSelectedTabIndex_e);
                    if (_DialogSelectedTabIndex_e.Cancel) { return; }
                    _DialogSelectedTabIndex = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _DialogSelectedTabIndexChanged?.Invoke(this, new PropertyChangedArgs<int>(_DialogSelectedTabIndex_old, _DialogSelectedTabIndex));
                    RaisePropertyChanged(() => DialogSelectedTabIndex);
                }
            }
        }
        private RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM _CECCommunication;
        public event EventHandler<PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> CECCommunicationChangingWeak
        {
            add
            {
                _CECCommunicationChanging += WeakEventHandler.MakeWeak(value, eh => _CECCommunicationChanging -= eh);
            }
            remove
            {
                _CECCommunicationChanging -= WeakEventHandler.Unregister(_CECCommunicationChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> _CECCommunicationChanging;

        public event EventHandler<PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> CECCommunicationChangedWeak
        {
            add
            {
                _CECCommunicationChanged += WeakEventHandler.MakeWeak(value, eh => _CECCommunicationChanged -= eh);
            }
            remove
            {
                _CECCommunicationChanged -= WeakEventHandler.Unregister(_CECCommunicationChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> _CECCommunicationChanged;

        /// <summary>
        /// Assigned once in InstantiateProperties, wrapping the BooleanParameter passed to the
        /// constructor.
        /// </summary>
        public RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM CECCommunication
        {
            get { return _CECCommunication; }
            set
            {
                if (_CECCommunication != value)
                {
                    var _CECCommunication_old = _CECCommunication;
                    var _CECCommunication_e = new PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>(_CECCommunication_old, value);
                    _CECCommunicationChanging?.Invoke(this, _CECCommunication_e);
                    if (_CECCommunication_e.Cancel) { return; }
                    _CECCommunication = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _CECCommunicationChanged?.Invoke(this, new PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>(_CECCommunication_old, _CECCommunication));
                    RaisePropertyChanged(() => CECCommunication);
                }
            }
        }
        private RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM _CECDevicePulled;
        public event EventHandler<PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> CECDevicePulledChangingWeak
        {
            add
            {
                _CECDevicePulledChanging += WeakEventHandler.MakeWeak(value, eh => _CECDevicePulledChanging -= eh);
            }
            remove
            {
                _CECDevicePulledChanging -= WeakEventHandler.Unregister(_CECDevicePulledChanging, value);
            }
        }

        private event EventHandler<PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> _CECDevicePulledChanging;

        public event EventHandler<PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> CECDevicePulledChangedWeak
        {
            add
            {
                _CECDevicePulledChanged += WeakEventHandler.MakeWeak(value, eh => _CECDevicePulledChanged -= eh);
            }
            remove
            {
                _CECDevicePulledChanged -= WeakEventHandler.Unregister(_CECDevicePulledChanged, value);
            }
        }
        private event EventHandler<PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>> _CECDevicePulledChanged;

        /// <summary>
        /// Assigned once in InstantiateProperties, wrapping the constructor's cECPulledfromDevice
        /// parameter.
        /// </summary>
        public RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM CECDevicePulled
        {
            get { return _CECDevicePulled; }
            set
            {
                if (_CECDevicePulled != value)
                {
                    var _CECDevicePulled_old = _CECDevicePulled;
                    var _CECDevicePulled_e = new PropertyChangingArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>(_CECDevicePulled_old, value);
                    _CECDevicePulledChanging?.Invoke(this, _CECDevicePulled_e);
                    if (_CECDevicePulled_e.Cancel) { return; }
                    _CECDevicePulled = value;
                    if (IsDisposing || IsDisposed) { return; }
                    _CECDevicePulledChanged?.Invoke(this, new PropertyChangedArgs<RENRILIA.Infrastructure.ViewModels.ParametersVM.BooleanParameterVM>(_CECDevicePulled_old, _CECDevicePulled));
                    RaisePropertyChanged(() => CECDevicePulled);
                }
            }
        }
        #endregion

        /// <summary>
        /// Regenerates all view state from the device's CEC list. It first builds one
        /// ActionCollectionVM per action group key, holding an ActionVM for each action. It then
        /// clears the trigger collections and dictionaries and creates, for each device trigger, a
        /// view model, a main presenter and an edit presenter.
        /// </summary>
        private void RebuildTriggers()
        {
            // Action groups are rebuilt before any trigger, because each TriggerVM is handed this
            // collection before AddActionTabs is called.
            AvailableActions.Clear();

            foreach (String gr in _deviceCecList.AvailableActions.Keys)
            {
                ActionCollectionVM acvm = Disposable(new ActionCollectionVM(gr));
                foreach (Lanterex.CDA.Subsystem.Action x in _deviceCecList.AvailableActions[gr])
                {
                    acvm.AvailableActions.Add(Disposable(new ActionVM(x)));
                }
                AvailableActions.Add(acvm);
            }

            // Everything is cleared in place rather than replaced, so collections bound by the
            // view and the AvailableActions reference shared with triggers keep their identity.
            Triggers.Clear();
            TriggerTabs.Clear();
            TriggerTabsDictionary.Clear();
            EditTriggerTabsDictionary.Clear();
            ContactTallies.Clear();
            EditTriggerTabs.Clear();
            
            foreach (Lanterex.CDA.Subsystem.Trigger t in _deviceCecList.Triggers.Values)
            {
                TriggerVM tvm;
                PresenterBase pb;
                PresenterBase pb2;
                // Contact tallies get their own view model and presenters. pb backs the main-view
                // tab and pb2 backs the dialog tab.
                if (t is ContactTally)
                {
                    tvm = Disposable(new ContactTallyVM(t as Lanterex.CDA.Subsystem.ContactTally));
                    pb = Disposable(new RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters.ContactTallyTriggerPresenter(tvm));
                    pb2 = Disposable(new RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters.ContactTallyTriggerEditPresenter(tvm));
                }
                else
                {
                    tvm = Disposable(new TriggerVM(t));
                    pb = Disposable(new RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters.TriggerPresenter(tvm));
                    pb2 = Disposable(new RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters.TriggerEditPresenter(tvm));
                }                               

                tvm.AvailableActions = this.AvailableActions;
                tvm.AddActionTabs();

                Triggers.Add(tvm);

                // A trigger with actions already selected on the device is mapped immediately.
                // Others are mapped on the next CECMapUpdated event.
                if (t.SelectedActions.SelectedActionsOnDevice.Count > 0)
                {
                    tvm.ActionCollection.CECMapUpdated(AvailableActions);
                }
                

                ContactTallyVM ctvm = null;

                if (tvm is ContactTallyVM)
                {
                    ctvm = tvm as ContactTallyVM;
                    // Only contact tallies are watched for None mode changes and counted in
                    // ContactTallies, which drives the Edit enable condition.
                    ctvm.NoneModeChanged += ContactTallyVM_NoneModeChanged;                  
                    ContactTallies.Add(ctvm);
                }
                
                // The header copies Description.Value at build time.
                ICommandContentItem tt = Disposable(new CommandContentItemVM { Header = tvm.Description.Value, Presenter = pb });
                    
                // Plain triggers always get a visible tab, but a contact tally only when
                // BeInAction returns true. Its tab item is still created and kept in the
                // dictionary so that a None mode change can show it later.
                if (ctvm == null || ctvm.BeInAction())
                {
                    TriggerTabs.Add(tt);
                }

                if (ctvm != null)
                {
                    TriggerTabsDictionary.Add(ctvm, tt);
                }

                // Dialog tab for the same trigger, built with the edit presenter and added under
                // the same rule as the main-view tab.
                ICommandContentItem ett = Disposable(new CommandContentItemVM { Header = tvm.Description.Value, Presenter = pb2 });
                    
                if (ctvm == null || ctvm.BeInAction())
                {
                    EditTriggerTabs.Add(ett);
                }

                if (ctvm != null)
                {
                    EditTriggerTabsDictionary.Add(ctvm, ett);
                }
            }

            // ContactTallies has just changed, so the Edit enable condition is re-evaluated.
            EditCommand.EnableConditions.RaiseConditionsChanged();

            // Both tab lists are filled under identical conditions, so checking TriggerTabs alone
            // also covers EditTriggerTabs. With no tabs, the previous selections are left
            // unchanged.
            if (TriggerTabs.Count > 0)
            {
                SelectedTriggerTab = TriggerTabs[0];
                EditSelectedTriggerTab = EditTriggerTabs[0];
            }
        }
    }
}
