/*
 * Wraps a device contact-tally setting in a view model and exposes its SettingOnDevice value as a
 * StringParameterVM property. The constructor keeps the device setting, then builds the property
 * from it. Changes to the property raise a cancellable changing event, then a changed event and a
 * property-changed notification. Listeners subscribe to both events through weak wrappers. Cleanup
 * unsubscribes before handing over to the base cleanup.
 */
namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using Snippets;
    using RENRILIA.Infrastructure.Helpers;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;
    using System;
    using Lanterex.CDA.Subsystem;

    [SnippetPropVM(propertyName = "SettingOnDevice", type = "StringParameterVM")]

    public class ContactTallySettingVM : SettingWithOptionsVM
    {
        private StringParameterVM _SettingOnDevice;
        private EventHandler<PropertyChangingArgs<StringParameterVM>> _SettingOnDeviceChanging;
        private EventHandler<PropertyChangedArgs<StringParameterVM>> _SettingOnDeviceChanged;

        public IContactTallySetting DeviceContactTallySetting { get; private set; }

        public ContactTallySettingVM(IContactTallySetting contactTallySetting) 
            : base(contactTallySetting)
        {
            // Must be set before InstantiateProperties runs, because that method reads
            // SettingOnDevice from this property.
            DeviceContactTallySetting = contactTallySetting;
            InstantiateProperties();
            InitializeCommands();           
            InitializeDictionaries();
            SubscribetoEvents();
        }

    #region Initialization
        private void InstantiateProperties()
        {                
            // Goes through the property setter, so the setter's notifications run here; at this
            // point both event fields are still null, so only RaisePropertyChanged fires.
            SettingOnDevice = Disposable(new StringParameterVM(DeviceContactTallySetting.SettingOnDevice, null));
        }

        private void InitializeDictionaries()
        {
        }

        private void InitializeCommands()
        {
        }

        private void SubscribetoEvents()
        {
        }

        private void UnsubscribeFromEvents()
        {
        }
    #endregion

    #region Cleanup
        protected override void CleanUp()
        {
            UnsubscribeFromEvents();
            // Unsubscribing first means any handlers are removed while the base state is still
            // intact.
            base.CleanUp();
        }
    #endregion

    #region Properties
        public StringParameterVM SettingOnDevice
        {
            get { return _SettingOnDevice; }
            set
            {
                // Compares references, so assigning the same instance does nothing, while a
                // different but equal instance still raises both events.
                if (!ReferenceEquals(_SettingOnDevice, value))
                {
                    StringParameterVM oldValue = _SettingOnDevice;
                    var changingArgs = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    _SettingOnDeviceChanging?.Invoke(this, changingArgs);
                    // Any changing handler can set Cancel, which leaves the old value in place and
                    // skips the changed event.
                    if (changingArgs.Cancel)
                    {
                        return;
                    }
                    _SettingOnDevice = value;
                    // While disposing or after disposal, the new value is still stored but no
                    // notifications are raised.
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    _SettingOnDeviceChanged?.Invoke(this, new PropertyChangedArgs<StringParameterVM>(oldValue, _SettingOnDevice));
                    RaisePropertyChanged(() => SettingOnDevice);
                }
            }
        }

        public event EventHandler<PropertyChangingArgs<StringParameterVM>> SettingOnDeviceChangingWeak
        {
            add
            {
                // The callback removes a given handler from the changing delegate, which lets a
                // weak wrapper detach itself.
                _SettingOnDeviceChanging += WeakEventHandler.MakeWeak(value,
                    new UnregisterCallback<PropertyChangingArgs<StringParameterVM>>(eh => { _SettingOnDeviceChanging -= eh; }));
            }
            remove
            {
                // The delegate holds the wrapper rather than value itself, so the removal uses
                // what Unregister returns for value.
                _SettingOnDeviceChanging -= WeakEventHandler.Unregister(_SettingOnDeviceChanging, value);
            }
        }

        public event EventHandler<PropertyChangedArgs<StringParameterVM>> SettingOnDeviceChangedWeak
        {
            add
            {
                // Same weak pattern as the changing event, applied to the changed delegate.
                _SettingOnDeviceChanged += WeakEventHandler.MakeWeak(value,
                    new UnregisterCallback<PropertyChangedArgs<StringParameterVM>>(eh => { _SettingOnDeviceChanged -= eh; }));
            }
            remove
            {
                _SettingOnDeviceChanged -= WeakEventHandler.Unregister(_SettingOnDeviceChanged, value);
            }
        }
    #endregion
    }
}
