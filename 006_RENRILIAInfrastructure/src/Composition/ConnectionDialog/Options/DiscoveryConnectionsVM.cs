using Snippets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Timers;
using System.Windows.Input;

using RENRILIA.Infrastructure.DevicePart;
using RENRILIA.Infrastructure.Command;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.EventArguments;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    /// <summary>
    /// Provides a view model for a discovery connection sub page within the 
    /// Connection Settings dialog.
    /// </summary>
	[SnippetPropVM(propertyName = "IsDiscoveryStopped", type = "bool")]
	[SnippetPropVM(propertyName = "IsDiscoveryEnabled", type = "bool")]
	public class DiscoveryConnectionsVM : ViewModelBase, IDiscoveryConnectionsVM
    {

        #region Constructors

        /// <summary>
        /// The main constructor method.  Takes a list of the supported parts in the part
        /// number form, and instantiates the available commands and events for the 
        /// interface. 
        /// </summary>
        /// <param name="supportedPartNumbers"></param>
        public DiscoveryConnectionsVM(IEnumerable<string> supportedPartNumbers = null)
        {
            InitializeProperties();
            InitializeCommands();
            InitializeServices();
            if (supportedPartNumbers != null)
            {
                SetDiscoveryFilter(supportedPartNumbers);
            }
        }

        public void InitializeProperties()
        {
            IsDiscoveryStopped = false;
            IsDiscoveryEnabled = true;
        }

        /// <summary>
        /// Instantiate services
        /// </summary>
        private void InitializeServices()
        {
            if (!ServiceContainer.Instance.IsServiceAvailable<IDeviceDiscoveryService>())
            {
                ServiceContainer.Instance.AddService<IDeviceDiscoveryService>(new DeviceDiscoveryService());
            }
            this.DiscoveryService = ServiceContainer.Instance.GetService<IDeviceDiscoveryService>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the instance of the Discovery Service.
        /// </summary>
        public IDeviceDiscoveryService DiscoveryService { get; private set; }

        /// <summary>
        /// The selected connection from the list of discovered devices
        /// </summary>
        private Tuple<IDeviceMetadata, IConnectionSettings> _selectedConnection = null;
        public Tuple<IDeviceMetadata, IConnectionSettings> SelectedConnection
        {
            get { return _selectedConnection; }
            set
            {
                if (_selectedConnection != value)
                {
                    _selectedConnection = value;
                    RaisePropertyChanged(() => SelectedConnection);
                }
            }
        }

        public bool PortInUseCheck
        {
            get
            {
                return !Lanterex.Communication.UDP.UdpDiscoveryManager.Port.IsAvailable(4502);
            }
        }

		#endregion

		#region Methods
        private readonly object _discoveryStartLock = new object();
        private Timer _discoveryStartTimer;

        /// <summary>
        /// This method sets the filter in the discovery service.  When the filter is set,
        /// only devices that contain the passed in partnumbers will appear.
        /// </summary>
        /// <param name="partNumbers">The supported partnumbers list</param>
        public void SetDiscoveryFilter(IEnumerable<string> partNumbers)
        {
            this.DiscoveryService.DiscoveryFilter(partNumbers);
        }

        /// <summary>
        /// Initiates the start of the DiscoverService.
        /// </summary>
        /// <param name="startAutomatically">Indicates whether the computer sends out a broadcast or
        /// just begins to listen for broadcasts from the device.  Defaults to starting a
        /// broadcast.</param>
        public void DiscoverDevices(bool startAutomatically = true)
        {
            RaisePropertyChanged(() => PortInUseCheck);

            var timer = new Timer(300); // milliseconds to wait after Wizard has opened, in order to avoid exception inside Timer
            lock (_discoveryStartLock)
            {
                _discoveryStartTimer = timer;
            }

            timer.Elapsed += new ElapsedEventHandler((s, ee) =>
            {
                timer.Stop();
                timer.Close();

                lock (_discoveryStartLock)
                {
                    if (_discoveryStartTimer != timer)
                        return;
                    _discoveryStartTimer = null;

                    // Attach the handler
                    this.DiscoveryService.OnDeviceDiscovered += discoverService_OnDeviceDiscovered;
                    this.DiscoveryService.StartDiscovery(startAutomatically);
                }
            });

            timer.Start();
            this.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == PropertyHelper.GetPropertyName((DiscoveryConnectionsVM o) => o.SelectedConnection))
                    {
                        this.ConnectToDevice.EnableConditions.RaiseConditionsChanged();
                    }
                };
        }

        /// <summary>
        /// forces the end of the discovery service.  This is usually called when the WINDOW is closing.
        /// Discovery mode might be long running, therefore calling this method will cancel that request.
        /// </summary>
        public void StopDiscoverDevices()
        {
            lock (_discoveryStartLock)
            {
                if (_discoveryStartTimer != null)
                {
                    _discoveryStartTimer.Stop();
                    _discoveryStartTimer.Close();
                    _discoveryStartTimer = null;
                }
            }

            // Detach the handler
            this.DiscoveryService.OnDeviceDiscovered -= discoverService_OnDeviceDiscovered;
            this.DiscoveryService.StopDiscovery();
        }

        private void discoverService_OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            if (IsDisposing || IsDisposed)
            {
                e.AddToCollection = false;
                return;
            }
            this.OnDeviceDiscovered(e);
        }
        
        protected virtual void OnDeviceDiscovered(DeviceDiscoveredEventArgs e)
        {
        }
        
		#endregion

        #region Commands

        public CommandControl ConnectToDevice { get; set; }

        public CommandControl CancelCommand { get; set; }

        public ICommand StartStopDiscoveryCommand { get; private set; }
        /// <summary>
        /// Instantiate all the commands that are available for this interface of the system.
        /// </summary>
        private void InitializeCommands()
        {
            this.StartStopDiscoveryCommand = new RelayCommand<object>(o =>
            {
                var timer = new Timer(300); // milliseconds to wait after Wizard has opened, in order to avoid exception inside Timer

                this.IsDiscoveryEnabled = false;
                if (this.DiscoveryService.IsBroadcasting == true)
                {
                    this.StopDiscoverDevices();
                    IsDiscoveryStopped = true;
                }
                else if (this.DiscoveryService.IsBroadcasting == false)
                {
                    IsDiscoveryStopped = false;
                    this.DiscoverDevices();
                }
                timer.Elapsed += new ElapsedEventHandler((s, ee) =>
                {
                    timer.Stop();
                    timer.Close();
                    this.IsDiscoveryEnabled = true;
                });

                timer.Start();

            });

            this.ConnectToDevice = new CommandControl();
            this.ConnectToDevice.CommandReceiver = new CommandReceiverDelegate(ConnectToDeviceCommandHandler);
            this.ConnectToDevice.EnableConditions.AddCondition(new ConditionDelegate(() =>
                {
                    return this.SelectedConnection != null;
                }));

            this.CancelCommand = new CommandControl();
            this.CancelCommand.CommandReceiver = new CommandReceiverDelegate(CancelCommandHandler);

        }

        private void CancelCommandHandler(object obj)
        {
            if (this.OnCancel != null)
            {
                OnCancel(this, new EventArgs());
            }
        }

        private void ConnectToDeviceCommandHandler(object obj)
        {

            if (this.OnItemSelected != null && this.SelectedConnection != null)
            {
                var connSettings = this.OnConnectRequest();
                if (connSettings == null)
                {
                    throw new InvalidOperationException("OnConnectRequest should not return a null reference.");
                }
                this.OnItemSelected(this, new ConnectionSettingsSelectedEventArgs(connSettings));
            }

        }

        /// <summary>
        /// Builds the connection settings for the selected device.
        /// </summary>
        protected virtual EthernetSettings OnConnectRequest()
        {
            var selectedSettings = (EthernetSettings)this.SelectedConnection.Item2;
            return new EthernetSettings()
            {
                DnsPoint = new DnsEndPoint(selectedSettings.Hostname.Value, 23)
            };
        }

        #endregion

        #region Events

        public event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        public event EventHandler<EventArgs> OnCancel;

        #endregion

        public void OnClosing()
        {
            StopDiscoverDevices();
        }

        protected override void CleanUp()
        {
            this.StopDiscoverDevices();

            this.DiscoveryService = null;

            base.CleanUp();
        }

        private bool _IsDiscoveryStopped;
        ///<summary>Gets or sets the IsDiscoveryStopped VM property. </summary>
        public bool IsDiscoveryStopped
        {
            get { return _IsDiscoveryStopped; }
            set
            {
                if (_IsDiscoveryStopped != value)
                {
                    _IsDiscoveryStopped = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => IsDiscoveryStopped);
                }
            }
        }

        private bool _IsDiscoveryEnabled;
        ///<summary>Gets or sets the IsDiscoveryEnabled VM property. </summary>
        public bool IsDiscoveryEnabled
        {
            get { return _IsDiscoveryEnabled; }
            set
            {
                if (_IsDiscoveryEnabled != value)
                {
                    _IsDiscoveryEnabled = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => IsDiscoveryEnabled);
                }
            }
        }
    }
}
