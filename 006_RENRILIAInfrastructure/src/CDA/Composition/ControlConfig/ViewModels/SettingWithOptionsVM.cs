using System;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Lanterex.CDA.Subsystem;
using System.Collections.ObjectModel;

namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    /// <summary>
    /// View model containing all of <see cref="ISettingWithOptions"/> properties exposed to the client for userinteractions
    /// instantiation properties follow the standard:
    /// Parameters: <see cref="StringParameterVM"/>, <see cref="IntegerParameterVM"/>, <see cref="DoubleParameterVM"/>, <see cref="BooleanParameterVM"/>
    /// Other class based properties: append VM to the name of the class of which view model is created
    /// Collections: ObservableCollection<T> where T is a class or a StringParameterVM, etc.
    /// </summary>
    [Snippets.SnippetPropVM(propertyName = "Setting", type = "StringParameterVM")]
    [Snippets.SnippetPropVM(propertyName = "SettingOptions", type = "ObservableCollection<string>")]
    public class SettingWithOptionsVM : ViewModelBase
    {
        private StringParameterVM _Setting;
        private EventHandler<PropertyChangingArgs<StringParameterVM>> _SettingChanging;
        private EventHandler<PropertyChangedArgs<StringParameterVM>> _SettingChanged;
        private ObservableCollection<string> _SettingOptions;
        private EventHandler<PropertyChangingArgs<ObservableCollection<string>>> _SettingOptionsChanging;
        private EventHandler<PropertyChangedArgs<ObservableCollection<string>>> _SettingOptionsChanged;

        /// <summary>
        /// the actual device setting with options associated with the view model
        /// </summary>
        public ISettingWithOptions DeviceSettingWithOptions { get; private set; }

        /// <summary>
        /// create an instance of this view model exposing the device setting with options properties to the client
        /// </summary>
        /// <param name="settingWithOptions">the device setting with options associated with this view model</param>
        public SettingWithOptionsVM(ISettingWithOptions settingWithOptions)
        {
            DeviceSettingWithOptions = settingWithOptions;
            InstantiateProperties();
            InitializeCommands();
            InitializeDictionaries();
            SubscribetoEvents();
        }

        /// <summary>
        /// instantiate this view models properties
        /// </summary>
        private void InstantiateProperties()
        {
            Setting = Disposable(new StringParameterVM(DeviceSettingWithOptions.Setting, null));
            SettingOptions = new ObservableCollection<string>();
            foreach (var item in DeviceSettingWithOptions.SettingOptions.Values)
            {
                SettingOptions.Add(item);
            }
        }

        /// <summary>
        /// instantiate any dictionaries
        /// </summary>
        private void InitializeDictionaries()
        {

        }

        /// <summary>
        /// initialize any commands
        /// </summary>
        private void InitializeCommands()
        {
        }

        /// <summary>
        /// subscribe to any events
        /// </summary>
        private void SubscribetoEvents()
        {

        }

        /// <summary>
        /// unsubscribe from events
        /// </summary>
        private void UnsubscribeFromEvents()
        {

        }

        /// <summary>
        /// unsubscribe from events
        /// dispose viewmodels and other IDisposables
        /// CleanUp - to dispose of disposables: unsubscribe from events, unpersist viewmodels, and any other disposable local objects and set to null
        /// the CleanUp of base is called automatically as this is derived from ViewModelBase
        /// </summary>
        protected override void CleanUp()
        {
            UnsubscribeFromEvents();
            base.CleanUp();
        }

        #region ViewModel Properties

        public StringParameterVM Setting
        {
            get { return _Setting; }
            set
            {
                if (_Setting != value)
                {
                    var oldValue = _Setting;
                    var cancel = new PropertyChangingArgs<StringParameterVM>(oldValue, value);
                    if (_SettingChanging != null)
                    {
                        _SettingChanging(this, cancel);
                    }
                    if (cancel.Cancel)
                    {
                        return;
                    }
                    _Setting = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_SettingChanged != null)
                    {
                        _SettingChanged(this, new PropertyChangedArgs<StringParameterVM>(oldValue, _Setting));
                    }
                    RaisePropertyChanged(() => Setting);
                }
            }
        }
        public event EventHandler<PropertyChangingArgs<StringParameterVM>> SettingChangingWeak
        {
            add { _SettingChanging += value.MakeWeak(eh => _SettingChanging -= eh); }
            remove { _SettingChanging -= WeakEventHandler.Unregister(_SettingChanging, value); }
        }
        public event EventHandler<PropertyChangedArgs<StringParameterVM>> SettingChangedWeak
        {
            add { _SettingChanged += value.MakeWeak(eh => _SettingChanged -= eh); }
            remove { _SettingChanged -= WeakEventHandler.Unregister(_SettingChanged, value); }
        }

        public ObservableCollection<string> SettingOptions
        {
            get { return _SettingOptions; }
            set
            {
                if (_SettingOptions != value)
                {
                    var oldValue = _SettingOptions;
                    var cancel = new PropertyChangingArgs<ObservableCollection<string>>(oldValue, value);
                    if (_SettingOptionsChanging != null)
                    {
                        _SettingOptionsChanging(this, cancel);
                    }
                    if (cancel.Cancel)
                    {
                        return;
                    }
                    _SettingOptions = value;
                    if (IsDisposing || IsDisposed)
                    {
                        return;
                    }
                    if (_SettingOptionsChanged != null)
                    {
                        _SettingOptionsChanged(this, new PropertyChangedArgs<ObservableCollection<string>>(oldValue, _SettingOptions));
                    }
                    RaisePropertyChanged(() => SettingOptions);
                }
            }
        }
        public event EventHandler<PropertyChangingArgs<ObservableCollection<string>>> SettingOptionsChangingWeak
        {
            add { _SettingOptionsChanging += value.MakeWeak(eh => _SettingOptionsChanging -= eh); }
            remove { _SettingOptionsChanging -= WeakEventHandler.Unregister(_SettingOptionsChanging, value); }
        }
        public event EventHandler<PropertyChangedArgs<ObservableCollection<string>>> SettingOptionsChangedWeak
        {
            add { _SettingOptionsChanged += value.MakeWeak(eh => _SettingOptionsChanged -= eh); }
            remove { _SettingOptionsChanged -= WeakEventHandler.Unregister(_SettingOptionsChanged, value); }
        }

        #endregion

    }
}
