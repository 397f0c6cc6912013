/*
 * Wraps one subsystem Action in a view model that exposes each of the action's fields as its own
 * parameter view model: text fields as StringParameterVM, flags as BooleanParameterVM, and Port
 * and Destination as SettingWithOptionsVM. The constructor stores the action first and then builds
 * every parameter object from it. While loading, it applies one consistency rule: an action whose
 * commands are user defined has its category shown as SIS. GetPresenter later reads the loaded
 * flags to choose which dialog presenter to build for a ConfiguredActionVM. Every property shares
 * one setter pattern: a cancellable changing event, the store, and then change notifications that
 * are skipped once disposal has begun.
 */
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Subsystem;
using Snippets;
using System;
using Action = Lanterex.CDA.Subsystem.Action;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    /// <summary>
    /// Each attribute pairs one property name with its parameter view-model type, and the eleven
    /// entries match the eleven property blocks declared in this class, so adding or renaming a
    /// property means keeping both in step.
    /// </summary>
    [SnippetPropVM(propertyName = "ID", type = "StringParameterVM")]
    [SnippetPropVM(propertyName = "Description", type = "StringParameterVM")]
    [SnippetPropVM(propertyName = "Category", type = "StringParameterVM")]
    [SnippetPropVM(propertyName = "IsTimeDelay", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "IsInactivity", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "IsUserDefined", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "IsCECUserDefined", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "IsRS232UserDefined", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "IsCommandsUserDefined", type = "BooleanParameterVM")]
    [SnippetPropVM(propertyName = "Port", type = "SettingWithOptionsVM")]
    [SnippetPropVM(propertyName = "Destination", type = "SettingWithOptionsVM")]


    public class ActionVM: ViewModelBase
    {
        /// <summary>
        /// This is the subsystem action the view model was built from; Action here is the subsystem
        /// type through the using alias, not System.Action. The setter is private and only the
        /// constructor assigns it, so it stays the same object for the life of the view model.
        /// </summary>
        public Action DeviceAction { get; private set; }

        /// <summary>
        /// The call order matters: DeviceAction must be set before InstantiateProperties, which
        /// reads every field from it. The three calls after that have empty bodies, so construction
        /// ends with the property objects built and no subscriptions made.
        /// </summary>
        public ActionVM(Action action)
        {
            // If action is null, the first read in InstantiateProperties throws, so callers must
            // pass a real action.
            this.DeviceAction = action;
            this.InstantiateProperties();
            this.InitializeCommands();
            this.InitializeDictionaries();
            this.SubscribetoEvents();
        }
        /// <summary>
        /// Each assignment here goes through the public setter, so it runs the full changing and
        /// changed sequence. Because no outside handler has normally been attached while the
        /// constructor is still running, RaisePropertyChanged is usually the only part that does
        /// anything.
        /// </summary>
        private void InstantiateProperties()
        {
            // Each new parameter object is passed through the base class's Disposable helper, and
            // the value it returns is what gets stored in the property.
            ID = Disposable(new StringParameterVM(DeviceAction.ID));
            Description = Disposable(new StringParameterVM(DeviceAction.Description));
            Category = Disposable(new StringParameterVM(DeviceAction.Category));
            IsTimeDelay = Disposable(new BooleanParameterVM(DeviceAction.IsTimeDelay));
            IsInactivity = Disposable(new BooleanParameterVM(DeviceAction.IsInactivity));
            IsUserDefined = Disposable(new BooleanParameterVM(DeviceAction.IsUserDefined));
            IsCECUserDefined = Disposable(new BooleanParameterVM(DeviceAction.IsCECUserDefined));
            IsRS232UserDefined = Disposable(new BooleanParameterVM(DeviceAction.IsRS232UserDefined));
            IsCommandsUserDefined = Disposable(new BooleanParameterVM(DeviceAction.IsCommandsUserDefined));

            // ID to IsCommandsUserDefined must already exist here, because both Category and
            // IsCommandsUserDefined are read. For example, Category "CEC" with
            // IsCommandsUserDefined true becomes "SIS", while Category "CEC" with the flag false
            // stays "CEC". This writes Category.Value, not the Category property, so none of
            // Category's own changing or changed events fire. Category.Value must not be null,
            // since Equals is called on it.
            if (IsCommandsUserDefined.Value && !Category.Value.Equals(@"SIS"))
                Category.Value = @"SIS";

            // Port and Destination are built after the category rule, which reads neither of them,
            // so moving these two lines does not change the rule's result.
            Port = Disposable(new SettingWithOptionsVM(DeviceAction.Port));
            Destination = Disposable(new SettingWithOptionsVM(DeviceAction.Destination));

        }

        /// <summary>
        /// The three initialization hooks have empty bodies; the constructor calls them in the
        /// order commands, dictionaries, events.
        /// </summary>
        private void InitializeDictionaries() { }
        private void InitializeCommands() { }

        private void SubscribetoEvents() {}

        /// <summary>
        /// Each call builds a new presenter, passes it through Disposable, and points it at the
        /// given ConfiguredActionVM. The choice comes from the flag values at the moment of the
        /// call, so the same ActionVM can yield different presenter types if its flags change in
        /// between.
        /// </summary>
        public DialogPresenterBase GetPresenter(ConfiguredActionVM ConfiguredActionVM)
        {
            // The checks run in priority order. With IsRS232UserDefined true and
            // IsCommandsUserDefined true, the RS232 presenter wins. With only
            // IsCommandsUserDefined true, the SIS presenter is chosen. With both false, the CEC
            // presenter is returned whatever IsCECUserDefined holds, including when every flag is
            // false.
            if (IsRS232UserDefined.Value)
                return Disposable(new RS232Presenter() { ViewModel = ConfiguredActionVM });
            else if (IsCommandsUserDefined.Value)
                return Disposable(new SISPresenter(){ViewModel = ConfiguredActionVM});
            else
                return Disposable(new CECPresenter() { ViewModel = ConfiguredActionVM });
        }

        /// <summary>
        /// This has an empty body; it is the counterpart of SubscribetoEvents, and CleanUp calls
        /// it.
        /// </summary>
        private void UnsubscribeFromEvents() { }

        /// <summary>
        /// The view model's own unsubscription runs before the base cleanup, so it happens while
        /// the base class's disposal work has not yet run.
        /// </summary>
        protected override void CleanUp()
        {
            this.UnsubscribeFromEvents();
            base.CleanUp();
        }

        /// <summary>
        /// The setter guards a change in four stages. First it skips the change if the instance is
        /// the same. Next it raises the changing event, which can veto the change. Then it stores
        /// the value, and finally it raises the changed event and RaisePropertyChanged. The other
        /// ten properties in this class repeat the same stages.
        /// </summary>
        public StringParameterVM ID
        {
            get { return _ID; }
            set
            {
                // Assigning the instance already held does nothing, so no events fire for a
                // repeated assignment.
                if (_ID != value)
                {
                    StringParameterVM oldValue = _ID;
                    // The changing arguments carry the current and proposed instances, and a
                    // handler can set Cancel on them to veto the change.
                    var e = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    // The delegate is copied to a local before the null check, so an
                    // unsubscription between the check and the call cannot leave a null to invoke.
                    var handler = _IDChanging;
                    if (handler != null)
                        handler(this, e);

                    // A veto leaves the old instance in place, and neither the changed event nor
                    // RaisePropertyChanged is raised.
                    if (e.Cancel)
                        return;

                    // The value is stored before the disposal check, so during or after disposal
                    // the new instance is still kept, but no notifications follow.
                    _ID = value;
                
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    // The changed arguments pair the replaced instance with the field read back
                    // after storing, so handlers see exactly what is now held.
                    var handler1 = _IDChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<StringParameterVM>(oldValue, _ID));
                    // RaisePropertyChanged runs after the typed changed event, so typed
                    // subscribers are notified before the base class's property-change
                    // notification for ID.
                    RaisePropertyChanged(() => ID);
                }
            }

        }
        /// <summary>
        /// This is the backing field for ID; it holds null only until InstantiateProperties assigns
        /// it.
        /// </summary>
        private StringParameterVM _ID;
        /// <summary>
        /// Subscribers are not stored directly. The add accessor stores the wrapper returned by
        /// MakeWeak, together with a callback that removes that wrapper from _IDChanging. The
        /// remove accessor asks Unregister to find, in the current delegate list, the entry that
        /// matches the caller's handler, and removes it.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<StringParameterVM>> IDChangingWeak
        {
            add { _IDChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<StringParameterVM>>(value, eh => _IDChanging -= eh); }
            remove { _IDChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<StringParameterVM>>(_IDChanging, value); }
        }

        /// <summary>
        /// The ID setter invokes this delegate list, and only the ID weak event accessors add to it
        /// or remove from it.
        /// </summary>
        private System.EventHandler<PropertyChangingArgs<StringParameterVM>> _IDChanging;
        /// <summary>
        /// This works like IDChangingWeak, but it fires after the new value is stored, and
        /// subscribers cannot cancel the change from here.
        /// </summary>
        public event System.EventHandler<PropertyChangedArgs<StringParameterVM>> IDChangedWeak
        {
            add { _IDChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<StringParameterVM>>(value, eh => _IDChanged -= eh); }
            remove { _IDChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<StringParameterVM>>(_IDChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<StringParameterVM>> _IDChanged;

        /// <summary>
        /// Description uses the same guarded setter as ID; it is assigned once from
        /// DeviceAction.Description during construction.
        /// </summary>
        public StringParameterVM Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    StringParameterVM oldValue = _Description;
                    // The arguments carry the held and proposed instances, and a changing handler
                    // that sets Cancel keeps the current Description object.
                    var e = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    var handler = _DescriptionChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _Description = value;
                
                    // Once disposal has begun, a new Description is still stored, but no changed
                    // events are raised for it.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _DescriptionChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<StringParameterVM>(oldValue, _Description));
                    RaisePropertyChanged(() => Description);
                }
            }

        }
        private StringParameterVM _Description;
        /// <summary>
        /// The add accessor registers the handler through a weak wrapper, and the remove accessor
        /// looks it up through Unregister rather than removing the caller's delegate itself.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<StringParameterVM>> DescriptionChangingWeak
        {
            add { _DescriptionChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<StringParameterVM>>(value, eh => _DescriptionChanging -= eh); }
            remove { _DescriptionChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<StringParameterVM>>(_DescriptionChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<StringParameterVM>> _DescriptionChanging;
        public event System.EventHandler<PropertyChangedArgs<StringParameterVM>> DescriptionChangedWeak
        {
            add { _DescriptionChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<StringParameterVM>>(value, eh => _DescriptionChanged -= eh); }
            remove { _DescriptionChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<StringParameterVM>>(_DescriptionChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<StringParameterVM>> _DescriptionChanged;

        /// <summary>
        /// The constructor's SIS rule edits the Value inside the object this property holds, so it
        /// never passes through this setter. Only replacing the whole StringParameterVM fires
        /// CategoryChanging and CategoryChanged.
        /// </summary>
        public StringParameterVM Category
        {
            get { return _Category; }
            set
            {
                if (_Category != value)
                {
                    StringParameterVM oldValue = _Category;
                    // A changing handler can veto replacing the category object; in that case the
                    // constructor's SIS adjustment stays on the instance already held.
                    var e = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    var handler = _CategoryChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _Category = value;
                
                    // As with the other properties, disposal suppresses the change notifications
                    // but not the store.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _CategoryChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<StringParameterVM>(oldValue, _Category));
                    RaisePropertyChanged(() => Category);
                }
            }

        }
        private StringParameterVM _Category;
        /// <summary>
        /// This is the subscription point for vetoing a category replacement; handlers are held
        /// through weak wrappers.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<StringParameterVM>> CategoryChangingWeak
        {
            add { _CategoryChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<StringParameterVM>>(value, eh => _CategoryChanging -= eh); }
            remove { _CategoryChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<StringParameterVM>>(_CategoryChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<StringParameterVM>> _CategoryChanging;
        public event System.EventHandler<PropertyChangedArgs<StringParameterVM>> CategoryChangedWeak
        {
            add { _CategoryChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<StringParameterVM>>(value, eh => _CategoryChanged -= eh); }
            remove { _CategoryChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<StringParameterVM>>(_CategoryChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<StringParameterVM>> _CategoryChanged;

        /// <summary>
        /// This property wraps the action's IsTimeDelay flag; it follows the same cancel, store and
        /// notify order as the properties above.
        /// </summary>
        public BooleanParameterVM IsTimeDelay
        {
            get { return _IsTimeDelay; }
            set
            {
                if (_IsTimeDelay != value)
                {
                    BooleanParameterVM oldValue = _IsTimeDelay;
                    // A handler that cancels here keeps the existing IsTimeDelay object in place.
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsTimeDelayChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsTimeDelay = value;
                
                    // This check comes after the store, so a disposed view model can still take a
                    // new object here without raising any events.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsTimeDelayChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsTimeDelay));
                    RaisePropertyChanged(() => IsTimeDelay);
                }
            }

        }
        private BooleanParameterVM _IsTimeDelay;
        /// <summary>
        /// Subscribe here to see or veto a replacement of IsTimeDelay; the delegate kept in the
        /// backing field is the wrapper that MakeWeak returns.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsTimeDelayChangingWeak
        {
            add { _IsTimeDelayChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsTimeDelayChanging -= eh); }
            remove { _IsTimeDelayChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsTimeDelayChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsTimeDelayChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsTimeDelayChangedWeak
        {
            add { _IsTimeDelayChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsTimeDelayChanged -= eh); }
            remove { _IsTimeDelayChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsTimeDelayChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsTimeDelayChanged;

        /// <summary>
        /// This property wraps the action's IsInactivity flag; GetPresenter and the constructor's
        /// category rule do not read it.
        /// </summary>
        public BooleanParameterVM IsInactivity
        {
            get { return _IsInactivity; }
            set
            {
                if (_IsInactivity != value)
                {
                    BooleanParameterVM oldValue = _IsInactivity;
                    // A handler that sets Cancel leaves the current IsInactivity object unchanged.
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsInactivityChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsInactivity = value;
                
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsInactivityChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsInactivity));
                    RaisePropertyChanged(() => IsInactivity);
                }
            }

        }
        private BooleanParameterVM _IsInactivity;
        /// <summary>
        /// The unregister callback passed to MakeWeak removes exactly the wrapper that this add
        /// accessor stored.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsInactivityChangingWeak
        {
            add { _IsInactivityChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsInactivityChanging -= eh); }
            remove { _IsInactivityChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsInactivityChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsInactivityChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsInactivityChangedWeak
        {
            add { _IsInactivityChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsInactivityChanged -= eh); }
            remove { _IsInactivityChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsInactivityChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsInactivityChanged;

        /// <summary>
        /// This property wraps the action's general IsUserDefined flag, which is separate from the
        /// CEC, RS232 and commands flags that follow; nothing in this class reads it after
        /// construction.
        /// </summary>
        public BooleanParameterVM IsUserDefined
        {
            get { return _IsUserDefined; }
            set
            {
                if (_IsUserDefined != value)
                {
                    BooleanParameterVM oldValue = _IsUserDefined;
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsUserDefinedChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsUserDefined = value;
                
                    // After disposal has begun, the new instance is kept but no one is notified.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsUserDefinedChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsUserDefined));
                    RaisePropertyChanged(() => IsUserDefined);
                }
            }

        }
        private BooleanParameterVM _IsUserDefined;
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsUserDefinedChangingWeak
        {
            add { _IsUserDefinedChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsUserDefinedChanging -= eh); }
            remove { _IsUserDefinedChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsUserDefinedChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsUserDefinedChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsUserDefinedChangedWeak
        {
            add { _IsUserDefinedChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsUserDefinedChanged -= eh); }
            remove { _IsUserDefinedChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsUserDefinedChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsUserDefinedChanged;

        /// <summary>
        /// This property wraps the IsCECUserDefined flag. GetPresenter never reads it, because CEC
        /// is the fallback whenever the RS232 and commands flags are both false.
        /// </summary>
        public BooleanParameterVM IsCECUserDefined
        {
            get { return _IsCECUserDefined; }
            set
            {
                if (_IsCECUserDefined != value)
                {
                    BooleanParameterVM oldValue = _IsCECUserDefined;
                    // A changing handler may cancel replacing the CEC flag object.
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsCECUserDefinedChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsCECUserDefined = value;
                
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsCECUserDefinedChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsCECUserDefined));
                    RaisePropertyChanged(() => IsCECUserDefined);
                }
            }

        }
        private BooleanParameterVM _IsCECUserDefined;
        /// <summary>
        /// Weak subscription for vetoing changes to the CEC flag object, with the same add and
        /// remove mechanics as the other properties.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsCECUserDefinedChangingWeak
        {
            add { _IsCECUserDefinedChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsCECUserDefinedChanging -= eh); }
            remove { _IsCECUserDefinedChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsCECUserDefinedChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsCECUserDefinedChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsCECUserDefinedChangedWeak
        {
            add { _IsCECUserDefinedChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsCECUserDefinedChanged -= eh); }
            remove { _IsCECUserDefinedChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsCECUserDefinedChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsCECUserDefinedChanged;

        /// <summary>
        /// GetPresenter reads this flag first, so replacing this object or its Value changes which
        /// presenter the next call builds. Presenters that were already returned are not rebuilt.
        /// </summary>
        public BooleanParameterVM IsRS232UserDefined
        {
            get { return _IsRS232UserDefined; }
            set
            {
                if (_IsRS232UserDefined != value)
                {
                    BooleanParameterVM oldValue = _IsRS232UserDefined;
                    // Cancelling here keeps the RS232 flag object, and so keeps the current
                    // presenter choice.
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsRS232UserDefinedChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsRS232UserDefined = value;
                
                    // Storing still happens after disposal starts, so a late assignment silently
                    // changes what a later GetPresenter call would read.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsRS232UserDefinedChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsRS232UserDefined));
                    RaisePropertyChanged(() => IsRS232UserDefined);
                }
            }

        }
        private BooleanParameterVM _IsRS232UserDefined;
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsRS232UserDefinedChangingWeak
        {
            add { _IsRS232UserDefinedChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsRS232UserDefinedChanging -= eh); }
            remove { _IsRS232UserDefinedChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsRS232UserDefinedChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsRS232UserDefinedChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsRS232UserDefinedChangedWeak
        {
            add { _IsRS232UserDefinedChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsRS232UserDefinedChanged -= eh); }
            remove { _IsRS232UserDefinedChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsRS232UserDefinedChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsRS232UserDefinedChanged;

        /// <summary>
        /// The constructor reads this flag once to apply the SIS category rule. Changing it later,
        /// whether by replacing the object or editing its Value, does not re-run that rule, though
        /// GetPresenter does read the current value.
        /// </summary>
        public BooleanParameterVM IsCommandsUserDefined
        {
            get { return _IsCommandsUserDefined; }
            set
            {
                if (_IsCommandsUserDefined != value)
                {
                    BooleanParameterVM oldValue = _IsCommandsUserDefined;
                    // A changing handler can veto replacing the commands flag object.
                    var e = new PropertyChangingArgs<BooleanParameterVM>(oldValue, value);
                    var handler = _IsCommandsUserDefinedChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _IsCommandsUserDefined = value;
                
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _IsCommandsUserDefinedChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<BooleanParameterVM>(oldValue, _IsCommandsUserDefined));
                    RaisePropertyChanged(() => IsCommandsUserDefined);
                }
            }

        }
        private BooleanParameterVM _IsCommandsUserDefined;
        /// <summary>
        /// Weak subscription for the commands flag; the add accessor keeps the MakeWeak wrapper
        /// together with its own removal callback.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> IsCommandsUserDefinedChangingWeak
        {
            add { _IsCommandsUserDefinedChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<BooleanParameterVM>>(value, eh => _IsCommandsUserDefinedChanging -= eh); }
            remove { _IsCommandsUserDefinedChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<BooleanParameterVM>>(_IsCommandsUserDefinedChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<BooleanParameterVM>> _IsCommandsUserDefinedChanging;
        public event System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> IsCommandsUserDefinedChangedWeak
        {
            add { _IsCommandsUserDefinedChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<BooleanParameterVM>>(value, eh => _IsCommandsUserDefinedChanged -= eh); }
            remove { _IsCommandsUserDefinedChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<BooleanParameterVM>>(_IsCommandsUserDefinedChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<BooleanParameterVM>> _IsCommandsUserDefinedChanged;

        /// <summary>
        /// This property wraps the action's Port setting as a SettingWithOptionsVM; it uses the
        /// same guarded setter as the flag and text properties.
        /// </summary>
        public SettingWithOptionsVM Port
        {
            get { return _Port; }
            set
            {
                if (_Port != value)
                {
                    SettingWithOptionsVM oldValue = _Port;
                    // Handlers receive the current and proposed Port objects and may cancel the
                    // replacement.
                    var e = new PropertyChangingArgs<SettingWithOptionsVM>(oldValue, value);
                    var handler = _PortChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _Port = value;
                
                    // A Port object assigned during or after disposal is stored without the
                    // changed event or RaisePropertyChanged.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _PortChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<SettingWithOptionsVM>(oldValue, _Port));
                    RaisePropertyChanged(() => Port);
                }
            }

        }
        private SettingWithOptionsVM _Port;
        /// <summary>
        /// Subscribe here to observe or veto a Port replacement; removal goes through Unregister
        /// because the stored delegate is a wrapper, not the caller's own handler.
        /// </summary>
        public event System.EventHandler<PropertyChangingArgs<SettingWithOptionsVM>> PortChangingWeak
        {
            add { _PortChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<SettingWithOptionsVM>>(value, eh => _PortChanging -= eh); }
            remove { _PortChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<SettingWithOptionsVM>>(_PortChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<SettingWithOptionsVM>> _PortChanging;
        public event System.EventHandler<PropertyChangedArgs<SettingWithOptionsVM>> PortChangedWeak
        {
            add { _PortChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<SettingWithOptionsVM>>(value, eh => _PortChanged -= eh); }
            remove { _PortChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<SettingWithOptionsVM>>(_PortChanged, value); }
        }

        private System.EventHandler<PropertyChangedArgs<SettingWithOptionsVM>> _PortChanged;

        /// <summary>
        /// This property wraps the action's Destination setting; it is the last property built by
        /// InstantiateProperties.
        /// </summary>
        public SettingWithOptionsVM Destination
        {
            get { return _Destination; }
            set
            {
                if (_Destination != value)
                {
                    SettingWithOptionsVM oldValue = _Destination;
                    // Handlers receive the current and proposed Destination objects and may cancel
                    // the replacement.
                    var e = new PropertyChangingArgs<SettingWithOptionsVM>(oldValue, value);
                    var handler = _DestinationChanging;
                    if (handler != null)
                        handler(this, e);

                    if (e.Cancel)
                        return;

                    _Destination = value;
                
                    // As with every property in this class, disposal suppresses the notifications
                    // but not the assignment itself.
                    if (this.IsDisposing || this.IsDisposed)
                        return;

                    var handler1 = _DestinationChanged;
                    if (handler1 != null)
                        handler1(this, new PropertyChangedArgs<SettingWithOptionsVM>(oldValue, _Destination));
                    RaisePropertyChanged(() => Destination);
                }
            }

        }
        private SettingWithOptionsVM _Destination;
        public event System.EventHandler<PropertyChangingArgs<SettingWithOptionsVM>> DestinationChangingWeak
        {
            // Weak changing subscription for Destination, registered and removed through the same
            // helpers as every other property.
            add { _DestinationChanging += WeakEventHandler.MakeWeak<PropertyChangingArgs<SettingWithOptionsVM>>(value, eh => _DestinationChanging -= eh); }
            remove { _DestinationChanging -= WeakEventHandler.Unregister<PropertyChangingArgs<SettingWithOptionsVM>>(_DestinationChanging, value); }
        }

        private System.EventHandler<PropertyChangingArgs<SettingWithOptionsVM>> _DestinationChanging;
        public event System.EventHandler<PropertyChangedArgs<SettingWithOptionsVM>> DestinationChangedWeak
        {
            add { _DestinationChanged += WeakEventHandler.MakeWeak<PropertyChangedArgs<SettingWithOptionsVM>>(value, eh => _DestinationChanged -= eh); }
            remove { _DestinationChanged -= WeakEventHandler.Unregister<PropertyChangedArgs<SettingWithOptionsVM>>(_DestinationChanged, value); }
        }

        /// <summary>
        /// The Destination setter invokes this delegate list after storing the new value and before
        /// RaisePropertyChanged.
        /// </summary>
        private System.EventHandler<PropertyChangedArgs<SettingWithOptionsVM>> _DestinationChanged;
    }
}
