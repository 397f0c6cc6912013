using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Events;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using System.Collections.ObjectModel;
using Lanterex.Communication;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class EDIDTransferUtilityVM : ViewModel
    {
        #region Fields

        /// <summary>
        /// Current EDID File
        /// </summary>
        private IEDIDFile _currentEDIDFile;

        /// <summary>
        /// Current EDIDContent
        /// </summary>
        private IEDIDContentDTO _edidContent;

        /// <summary>
        /// A bool to indicate if the ViewModel has been disposed
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Connection Type, USB or TCP
        /// </summary>
        private ConnectionType _connectionType = ConnectionType.Usb;

        /// <summary>
        /// Regions enabling/disabling
        /// </summary>
        private Boolean _usbRegion = true;
        private bool _tcpRegion;
        private Boolean _radioRegion = true;                                    
        private Boolean _fileTransferRegion;

        /// <summary>
        /// Lanterex USB Settings collection bound to the LanterexUSBComboBox
        /// </summary>
        private ObservableCollection<USBSettings> _lanterexUSBDevices;

        /// <summary>
        /// Selected device index of the combo box
        /// </summary>
        private int _selectedUSBIndex;

        /// <summary>
        /// Notification string to be displayed on top of the buttons
        /// This is a string to store the potential errors of the Transfer Utility
        /// Potenntial errors could be No device found, Device trying to connec to is busy or
        /// Error Baud
        /// </summary>
        private string _notificationString = string.Empty;

        /// <summary>
        /// Indicates if a connection is established
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// USB/Telnet device based on the selected connection type
        /// </summary>
        private LanterexDevice _lanterexDevice;

        /// <summary>
        /// Recently used hosts
        /// </summary>
        private ObservableCollection<string> _recentlyUsedHosts = new ObservableCollection<string>();

        /// <summary>
        /// Carriage Return, used on Telnet Commands
        /// </summary>
        private const string CR = "\r";

        /// <summary>
        /// Escape character, used on SIS commands
        /// </summary>
        private const string ESC = "\u001B";

        /// <summary>
        /// Carriage Return Line Feed 
        /// </summary>
        private const string CRLF = "\r\n";

        /// <summary>
        /// Supported File transfer method
        /// </summary>
        private FileTrasferMethod _fileTransferMethod = FileTrasferMethod.LinuxFileTransfer;

        /// <summary>
        /// List of input names shown in the input combo box
        /// </summary>
        private List<string> _listOfInputs;


        /// <summary>
        /// Selected input index
        /// </summary>
        private int _selectedInputIndex = 0;

        /// <summary>
        /// Autoreset event that establishes connection to the host
        /// </summary>
        private readonly AutoResetEvent _establishConnectionEvent = new AutoResetEvent(false);
        
        /// <summary>
        /// Autoreset event that blocks the poll thread as long as there is not successful
        /// connection to a host
        /// </summary>
        private readonly AutoResetEvent _pollEvent = new AutoResetEvent(false);

        /// <summary>
        /// String displayed when on IsBusy
        /// </summary>
        private string _sprocketString = string.Empty;

        /// <summary>
        /// Thread that is used to connect to a port or Usb
        /// </summary>
        private Thread _connectionThread;

        /// <summary>
        /// Thread to poll the connect device
        /// </summary>
        private Thread _pollThread;

        /// <summary>
        /// IsBusy flag, fires on connection establishment, indicates IsBusy
        /// </summary>
        private bool _isBusy;

        #endregion

        #region Commands

        /// <summary>
        /// Connection/Disconnection command used by the transfer utility dialog
        /// A receiver command is used in order to accomodate one command used on 
        /// two functions
        /// </summary>
        private CommandControl _connectDisconnectCommand;
        
        /// <summary>
        /// Command used to send the EDID file to the device
        /// This is the "Send To" command
        /// </summary>
        private CommandControl _sendEDID;

        /// <summary>
        /// Command used to close the Transfer Utility dialog
        /// </summary>
        private CommandControl _closeDialog;
        #endregion

        #region Parameters

        /// <summary>
        /// Value to hold the TCP or IP address
        /// </summary>
        private ParameterVM<string> _Hostname;

        /// <summary>
        /// TCP port
        /// </summary>
        private ParameterVM<int> _TelnetPort = new ParameterVM<int>(0);

        /// <summary>
        /// Password used to connect to the device if password is enabled
        /// </summary>
        private string _password = string.Empty;

        #endregion

        #region Constructor


        /// <summary>
        /// Updating constructor
        /// </summary>
        /// <param name="currentEDIDFile"></param>
        /// <param name="edidContent"></param>
        public EDIDTransferUtilityVM(IEDIDFile currentEDIDFile, IEDIDContentDTO edidContent)
            : base(ResourceLocatorDefault.Instance)
        {
            //Set the current EDID FIle and Content
            _currentEDIDFile = currentEDIDFile;
            _edidContent = edidContent;

            _lanterexUSBDevices = FindLanterexUsbDevices();


            //Do the scan when a USB device is connected or disconected
            //The code will only work if the usb button is active, ontherwise it will do nothing
            ServiceContainer.Instance.GetService<IMessageEventService>().GetMessageEvent
                <USBDeviceChangedEvent>().Subscribe(
                    (a) =>
                        {
                            if (_connectionType == ConnectionType.Usb)  //USB device windows broadcast
                            {
                                SelectedUSBIndex = -1;
                                LanterexUSBDevices = FindLanterexUsbDevices();
                                if (LanterexUSBDevices.Count >= 1) SelectedUSBIndex = 0;
                            }
                        }
                );

            //Configure the Thread
            //The thread that establishes the connection(UI MUST NOT BLOCK)
            _connectionThread = new Thread(new ThreadStart(EstablishConnectionToHost));
            _connectionThread.IsBackground = true;
            _connectionThread.Priority = ThreadPriority.Normal;
            _connectionThread.Start();

            //the thread to poll connected devices
            _pollThread = new Thread(new ThreadStart(PollConnectedDevice));
            _pollThread.IsBackground = true;
            _pollThread.Priority = ThreadPriority.Normal;
            _pollThread.Start();

            //Initilize the parameters
            Hostname = Disposable(new ParameterVM<string>(null));
            Hostname.Validation.Rules.Add(new Lanterex.Windows.Data.Validation.Rules.LiveIPv4OrHostNameRule(
                                              ResourceLocator.GetResourceString("Fixed_IPAddressOrHostname"), 1, 63));
            List<char> listOfInvalidCharacters =
                new List<char>(ResourceLocator.GetResourceString("Fixed_InvalidCharacters_IPorHostName").ToCharArray());
            Hostname.Validation.InvalidCharacters = listOfInvalidCharacters.ToArray();

            TelnetPort = Disposable(new ParameterVM<int>(23));
            TelnetPort.Validation.Rules.Add(new Lanterex.Windows.Data.Validation.Rules.LiveTelnetPort());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Notification string to display on top of the command buttons
        /// This is a string to store the potential errors of the Transfer Utility
        /// Potenntial errors could be No device found, Device trying to connec to is busy or
        /// Error Baud
        /// </summary>
        public string NotificationString
        {
            get { return _notificationString; }
            set
            {
                if (_notificationString != value)
                {
                    _notificationString = value;
                    RaisePropertyChanged(() => NotificationString);
                }
            }
        }

        /// <summary>
        /// Is Busy flag
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    RaisePropertyChanged(() => IsBusy);
                }
            }
        }

        /// <summary>
        /// String displayed on IsBusy
        /// </summary>
        public string SprocketString
        {
            get { return _sprocketString; }
            set
            {
                if (_sprocketString != value)
                {
                    _sprocketString = value;
                    RaisePropertyChanged(() => SprocketString);
                }
            }
        }

        #endregion

        #region Connection/Disconnection Command

        /// <summary>
        /// Command Control to connect to or disconnect from the device
        /// </summary>
        public CommandControl ConnectDisconnectCommand
        {
            get { return _connectDisconnectCommand ?? (_connectDisconnectCommand = InitializeConnectDisconnectCommand()); }
        }

        /// <summary>
        /// Initialize the Default CommandControl for the connection or disconnection
        /// </summary>
        /// <returns>Connection Command Control</returns>
        private CommandControl InitializeConnectDisconnectCommand()
        {
            var command = new CommandControl
                {
                    Header = ResourceLocator.GetResourceString("Fixed_Connect"),
                    CommandReceiver = new CommandReceiverDelegate(EstablishConnectionOrDisconnect),
                };

            return command;
        }

        /// <summary>
        /// Method to connect or disconnect from the target
        /// </summary>
        /// <param name="obj">INull Object</param>
        private void EstablishConnectionOrDisconnect(object obj)
        {
            //Discard the connection object
            if (_isConnected)
            {
                DiscardLanterexDevice();
            }
            #region Connect
            else
            {
                //Connection establishment
                //First find Lanterex devices
                if (SelectedConnectionType == ConnectionType.Usb)
                {
                    if (LanterexUSBDevices.Count == 0)
                    {
                        NotificationString = ResourceLocator.GetResourceString("Fixed_NoUsbDevice");
                        return;
                    }

                    _lanterexDevice = new LanterexDevice(LanterexUSBDevices[SelectedUSBIndex]);
                }
                else
                {
                    if (Hostname.IsSavable && TelnetPort.IsSavable)
                    {
                        _lanterexDevice = new LanterexDevice(new TelnetSettings
                                                             (new System.Net.DnsEndPoint(Hostname.Value, TelnetPort.Value), Password));

                        if (!_recentlyUsedHosts.Contains(Hostname.Value))
                        {
                            _recentlyUsedHosts.Add(Hostname.Value);
                            RaisePropertyChanged(() => RecentlyUsedHosts);
                        }
                    }
                    else
                    {
                        NotificationString = ResourceLocator.GetResourceString("Fixed_InvalidHostPort");
                        return;
                    }
                }
                SprocketString = ResourceLocator.GetResourceString("TooltipMsg_BusyMessage_Connecting");
                IsBusy = true;
                _establishConnectionEvent.Set();
            }
            #endregion
        }

        /// <summary>
        /// Discard the current extrondevice and update the UI properly
        /// </summary>
        private void DiscardLanterexDevice()
        {
            //Disable the controls
            lock (this)
            {
                if (_lanterexDevice != null)
                {
                    _lanterexDevice.Disconnect();
                    _lanterexDevice.Dispose();
                    _lanterexDevice = null;

                    _pollEvent.Reset();
                    RadioRegion = true;
                    UsbRegion = _connectionType != ConnectionType.Usb ? false : true;
                    TcpRegion = !_usbRegion;
                    FileTransferRegion = false;

                    _connectDisconnectCommand.Header = ResourceLocator.GetResourceString("Fixed_Connect");
                    _isConnected = false;
                    NotificationString = string.Empty;
                }
            }
        }

        #endregion
        #region Send Command

        /// <summary>
        /// Command Control to send the EDID to the device
        /// </summary>
        public CommandControl SendEDID
        {
            get { return _sendEDID ?? (_sendEDID = InitializeSendEDIDCommand()); }
        }

        /// <summary>
        /// Initialize the Default CommandControl for the transmition of the EDID
        /// </summary>
        /// <returns>SendEDID CommandControl</returns>
        private CommandControl InitializeSendEDIDCommand()
        {
            CommandControl command = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(SendFileToDevice)
            };

            return command;
        }

        /// <summary>
        /// Method used to send the File to the device
        /// </summary>
        /// <param name="obj">Null object</param>
        private void SendFileToDevice(object obj)
        {
            int slot = SelectedInputIndex + 1;
            if (_fileTransferMethod == FileTrasferMethod.LinuxFileTransfer)
                LinuxImport(slot);
            else
                BinaryImport(slot);
        }

        #endregion
        #region Close Command

        /// <summary>
        /// DialogRequest eventhandler used to call the owner's child window to close Dialog window 
        /// </summary>
        public event EventHandler OnCloseDialogRequest;
       
        /// <summary>
        /// Command Control to Disconnect and Close window Dialog
        /// </summary>
        public CommandControl CloseDialog
        {
            get { return _closeDialog ?? (_closeDialog = InitializeCloseDialogCommand()); }
        }

        /// <summary>
        /// Initialize the Default CommandControl for Close Dialog
        /// </summary>
        /// <returns>Close Dialog and Disconect CommandControl</returns>
        private CommandControl InitializeCloseDialogCommand()
        {
            CommandControl command = new CommandControl()
            {
                CommandReceiver = new CommandReceiverDelegate(DisconnectAndClose)
            };

            return command;
        }

        /// <summary>
        /// Method used to shutdown all threads, disconnect from the device and close dialog.
        /// </summary>
        /// <param name="obj">Null object</param>
        private void DisconnectAndClose(object obj)
        {
            // Disconnect and Dispose from _lanterexDevice
            if (_lanterexDevice != null)
            {
                _lanterexDevice.Disconnect();
                _lanterexDevice.Dispose();
                _lanterexDevice = null;
            }

            _isDisposed = true;
            _establishConnectionEvent.Set();
            _pollEvent.Set();

            // Raise Event for the View to call the Close() method. 
            if (OnCloseDialogRequest != null)
                OnCloseDialogRequest(this, new EventArgs()); 
        }

        #endregion

        #region Connection Type

        /// <summary>
        /// Indicates on what connection will the utility count on
        /// Usb, TCP
        /// </summary>
        public ConnectionType SelectedConnectionType
        {
            get { return _connectionType; }
            set
            {
                if (value != _connectionType)
                {
                    _connectionType = value;
                    UsbRegion = _connectionType != ConnectionType.Usb ? false : true;
                    TcpRegion = !_usbRegion;
                    RaisePropertyChanged(() => SelectedConnectionType);
                }
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Turns on and off the lanterex USB combo box
        /// </summary>
        public bool UsbRegion
        {
            get { return _usbRegion; }
            set
            {
                if (_usbRegion != value)
                {
                    _usbRegion = value;
                    RaisePropertyChanged(() => UsbRegion);
                }
            }
        }
        
        /// <summary>
        /// Turns on and off the Telnet connection region
        /// </summary>
        public bool TcpRegion
        {
            get { return _tcpRegion; }
            set
            {
                if (_tcpRegion != value)
                {
                    _tcpRegion = value;
                    RaisePropertyChanged(() => TcpRegion);
                }
            }
        }

        /// <summary>
        /// Raises when a connection has been established and the region must be disabled
        /// <remarks>username and password fields use this</remarks>
        /// </summary>
        public bool RadioRegion
        {
            get { return _radioRegion; }
            set
            {
                if (_radioRegion != value)
                {
                    _radioRegion = value;
                    RaisePropertyChanged(() => RadioRegion);
                }
            }
        }

        /// <summary>
        /// Indicates when to show the region for transfering the file or to disable it
        /// </summary>
        public bool FileTransferRegion
        {
            get { return _fileTransferRegion; }
            set
            {
                if (_fileTransferRegion != value)
                {
                    _fileTransferRegion = value;
                    RaisePropertyChanged(() => FileTransferRegion);
                }
            }
        }

        #endregion
        #region Usb 
        /// <summary>
        /// USB comboBox information
        /// </summary>
        public ObservableCollection<USBSettings> LanterexUSBDevices
        {
            get
            {
                return _lanterexUSBDevices;
            }
            set
            {
                _lanterexUSBDevices = value;
                RaisePropertyChanged(() => LanterexUSBDevices);
            }
        }

        /// <summary>
        /// Index of the USB selected device from the combo box
        /// </summary>
        public int SelectedUSBIndex
        {
            get { return _selectedUSBIndex; }
            set
            {
                if (_selectedUSBIndex != value)
                {
                    _selectedUSBIndex = value;
                    RaisePropertyChanged(() => SelectedUSBIndex);
                }
            }
        }

        /// <summary>
        /// Finds USB Devices
        /// </summary>
        /// <returns>List of USBSettings</returns>
        private ObservableCollection<USBSettings> FindLanterexUsbDevices()
        {
            var usbDeviceManager = new USBDeviceManager();
            return new ObservableCollection<USBSettings>
                (usbDeviceManager.FindOnlyLanterexUSBDevices().ToList());
        }

        #endregion
        #region Telnet

        /// <summary>
        /// Hostname to connect to
        /// </summary>
        public ParameterVM<string> Hostname
        {
            get
            {
                return _Hostname;
            }
            set
            {
                if (_Hostname != value)
                {
                    _Hostname = value;
                    RaisePropertyChanged(() => Hostname);
                }
            }
        }

        /// <summary>
        /// Port to connect when using Telnet
        /// </summary>
        public ParameterVM<int> TelnetPort
        {
            get
            {
                return _TelnetPort;
            }
            set
            {
                if (_TelnetPort != value)
                {
                    _TelnetPort = value;
                    RaisePropertyChanged(() => TelnetPort);
                }
            }
        }

        /// <summary>
        /// Device Password
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// Recently used hosts
        /// </summary>
        public ObservableCollection<string> RecentlyUsedHosts
        {
            get { return _recentlyUsedHosts; }
        }

        #endregion

        #region File Transfer

        /// <summary>
        /// List of the hardware inputs
        /// </summary>
        public List<string> ListOfInputs
        {
            get
            {
                return _listOfInputs ?? (_listOfInputs = InitializeInputs());
            }
        }

        /// <summary>
        /// Method to initialize the list containing the INPUT numbers for A device
        /// </summary>
        /// <returns>List of strings</returns>
        private List<string> InitializeInputs()
        {
            _listOfInputs = new List<string>();
            for (int i = 1; i <= 20; i++)
            {
                _listOfInputs.Add(string.Format("Input {0}", i));
            }

            return _listOfInputs;
        }

        /// <summary>
        /// Selected input number
        /// </summary>
        public int SelectedInputIndex
        {
            get { return _selectedInputIndex; }
            set
            {
                _selectedInputIndex = value;
            }
        }
        
        #endregion

        #region Methods

        #region EstablishConnection

        /// <summary>
        /// Method used in the connection thread to establish a connection
        /// </summary>
        private void EstablishConnectionToHost()
        {
            while (!_isDisposed)
            {
                _establishConnectionEvent.WaitOne();
                if (_isDisposed) break;

                LanterexDevice.DeviceState connectionState = LanterexDevice.DeviceState.Error;

                try
                {
                    if (SelectedConnectionType == ConnectionType.Usb)
                    {
                        int tryuno = 1;
                        bool foundDevice = false;
                        while (tryuno <= 4)
                        {
                            if (connectionState != LanterexDevice.DeviceState.Connected)
                                connectionState = _lanterexDevice.Connect(2000, LanterexDevice.ConnectionBehavior.InitiateCommunications);

                            if (connectionState == LanterexDevice.DeviceState.Connected)
                            {
                                if (ResolveDeviceSupport())
                                {
                                    UpdateRegionsAfterSuccessfulConnection();
                                    foundDevice = true;
                                    break;
                                }
                            }
                            tryuno++;
                            Thread.Sleep(1000);
                        }

                        //If the Device was not found, dispose of the LanterexDevice, update the region and IsBusy
                        if (!foundDevice)
                        {
                            DiscardLanterexDevice();
                            if (connectionState != LanterexDevice.DeviceState.Connected)
                                NotificationString = ResourceLocator.GetResourceString("Fixed_FailedToConnect") +
                                string.Format("{0} {1}", LanterexUSBDevices[SelectedUSBIndex].DeviceName, SelectedUSBIndex);
                            else
                                NotificationString = ResourceLocator.GetResourceString("Fixed_DeviceNotSupported");
                        }

                    }
                    else
                    {
                        connectionState = _lanterexDevice.Connect(3000, LanterexDevice.ConnectionBehavior.InitiateCommunications);

                        if (connectionState == LanterexDevice.DeviceState.Connected)
                        {
                            UpdateRegionsAfterSuccessfulConnection();
                            if (!ResolveDeviceSupport())
                            {
                                DiscardLanterexDevice();
                                NotificationString = ResourceLocator.GetResourceString("Fixed_DeviceNotSupported");
                            }
                        }
                        else if (connectionState == LanterexDevice.DeviceState.AuthenticationRequired
                            || connectionState == LanterexDevice.DeviceState.AwaitingUserChallenge
                            || connectionState == LanterexDevice.DeviceState.AwaitingPasswordChallenge)
                        {
                            DiscardLanterexDevice();
                            NotificationString = ResourceLocator.GetResourceString("Fixed_PasswordWarning");
                        }
                        else //Disconnected or timedOut
                        {
                            DiscardLanterexDevice();
                            NotificationString = ResourceLocator.GetResourceString("Fixed_FailedToConnect") + Hostname.Value;
                        }
                    }
                }
                #region Handle Connection Errors
                catch (Exception)
                {
                    HandleConnectionError();
                }
                #endregion
                finally { IsBusy = false; }
            }
        }

        /// <summary>
        /// Updates the properties of the window if a connection succeeds
        /// </summary>
        private void UpdateRegionsAfterSuccessfulConnection()
        {
            _isConnected = true;
            UsbRegion = false;
            TcpRegion = false;
            RadioRegion = false;
            _connectDisconnectCommand.Header = ResourceLocator.GetResourceString("Fixed_Disconnect");
        }

        /// <summary>
        /// Based on heritage and supports file Transfer this method will resolve whether 
        /// the method for transferring is plain linux file transfer or the Binary string.
        /// </summary>
        /// <returns>True if the device supports file Transfer</returns>
        private bool ResolveDeviceSupport()
        {
            bool retVal = false;
            _fileTransferMethod = FileTrasferMethod.LinuxFileTransfer;

            //Cases
            //Product is a heritage, it supports EDID anytime

            //EDIDNotSupported
            string commandString = string.Format("{0}AEDID{1}", ESC, CR);
            SISCommand edidNotSupported = new SISCommand(commandString);
            SISCommand returnedNotSupportedSISCommand = _lanterexDevice.SendSISCommand(edidNotSupported, LanterexDevice.ConnectionBehavior.InitiateCommunications);
            if (CheckResponseForError(returnedNotSupportedSISCommand.BufferResponse[0], returnedNotSupportedSISCommand.BufferResponse[1]))
            {
                //EDIDNotInstalled
                commandString = string.Format("{0}A1EDID{1}", ESC, CR);
                SISCommand edidNotInstalled = new SISCommand(commandString);
                SISCommand returnedNotInstalledSISCommand = _lanterexDevice.SendSISCommand(edidNotInstalled, LanterexDevice.ConnectionBehavior.InitiateCommunications);
                if (CheckResponseForError(returnedNotInstalledSISCommand.BufferResponse[0], returnedNotInstalledSISCommand.BufferResponse[1]))
                {
                    retVal = true;
                }
            }
          
            //Check Binary File Support
            if (retVal)
            {
                if (SelectedConnectionType == ConnectionType.Usb)
                {
                    try
                    {
                        SISCommand binarySupport = new SISCommand("14Q");
                        SISCommand returnedBinarySupport = _lanterexDevice.SendSISCommand(binarySupport, LanterexDevice.ConnectionBehavior.InitiateCommunications);
                        if (CheckResponseForError(returnedBinarySupport.BufferResponse[0], returnedBinarySupport.BufferResponse[1]))
                        {
                            _fileTransferMethod = FileTrasferMethod.BinaryString;
                        }
                    }
                    catch (Exception E)
                    {
                        if (E.Message.Equals("14Q timed out"))
                        {
                            _fileTransferMethod = FileTrasferMethod.BinaryString;
                        }
                    }
                }
            }
            
            if (retVal) //File protocol supported, disable the UI regions and enable the Transfer region
            {
                NotificationString = string.Format(ResourceLocator.GetResourceString("Fixed_TransferUtility_EdidFormatMessage"),
                    StringDisplayHelper.GetVideoFormatDisplayText(_edidContent.SummaryInformation.DetailedVideoFormat));
                FileTransferRegion = true;
                _pollEvent.Set();
            }

            return retVal;
        }
        /// <summary>
        /// Compares the response bytes from the SISCommandValidator to the expcted x and z for a proper ESC command
        /// </summary>
        /// <param name="responseByte0">Byte 0 of response</param>
        /// <param name="responseByte1">Byte 1 of response</param>
        /// <returns>A true flag when proper response, false otherwise</returns>
        private bool CheckResponseForError(byte responseByte0, byte responseByte1)
        {
            bool retVal = false;
            if (responseByte0 == (byte)'E' && responseByte1 >= (byte)48 && responseByte1 <= (byte)87)
                retVal = true;
            return retVal;
        }

        #endregion

        #region File Transfer
        /// <summary>
        /// Method used by the poll thread to the send the actual Linux EDID File
        /// </summary>
        /// <param name="slot">Input Number</param>
        private void LinuxImport(int slot)
        {
            lock (this)
            {
                try
                {
                    if ((int)_lanterexDevice.PutFile(_currentEDIDFile.FileName, Path.GetFileName(_currentEDIDFile.FileName))
                            == (int)LanterexDevice.FileTransferResults.Ok)
                    {
                        SISCommand command = new SISCommand(string.Format("{0}I{1},{2}EDID{3}",
                                ESC, slot, Path.GetFileName(_currentEDIDFile.FileName), CR));
                        SISCommand returnedCommand = _lanterexDevice.SendSISCommand(command, LanterexDevice.ConnectionBehavior.InitiateCommunications);

                        if (returnedCommand.StrResponse.Equals(string.Format("EdidI{0}{1}", slot, CRLF))
                            || returnedCommand.StrResponse.Equals(string.Format("EdidI{0:D2}{1}", slot, CRLF))
                            || returnedCommand.StrResponse.Equals(string.Format("EdidI{0:D3}{1}", slot, CRLF)))
                        {
                            if (LinuxExport(slot))
                                NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferSuccessful");
                            else
                                NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferFailed");
                        }
                        else
                        {
                            NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferFailed") + "\n" +
                                ResourceLocator.GetResourceString("Fixed_EdidTransferFailedInput");
                        }
                    }
                    else
                    {
                        NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferFailed");
                    }
                }
                catch (Exception)
                {
                    HandleConnectionError();
                }
            }
        }

        /// <summary>
        /// This method exports the file to the temporary folder  and compares the file in the
        /// temporary folder to the EDIDContent.EDIDBuffer
        /// </summary>
        /// <returns>True if both buffers are equal false otherwise</returns>
        private bool LinuxExport(int slot)
        {
            string tempPath = Path.GetTempPath();
            string fileName = Path.GetFileName(_currentEDIDFile.FileName);
            bool retVal = true;

            //We tell the device to write the file to itself before we actually read it in order to compare the edids
            SISCommand linuxSend = new SISCommand(string.Format("{0}{1}EF{2}", ESC, fileName, CR));
            _lanterexDevice.SendSISCommand(linuxSend, LanterexDevice.ConnectionBehavior.ClearCommunications);

            //We then tell the device to send to the input
            SISCommand linuxSend2 = new SISCommand(string.Format("{0}E{1},{2}EDID{3}", ESC, slot, fileName, CR));
            _lanterexDevice.SendSISCommand(linuxSend2, LanterexDevice.ConnectionBehavior.ClearCommunications);

            //Finally via getFile we read it
            if (_lanterexDevice.GetFile(fileName, tempPath, 3000) == LanterexDevice.FileTransferResults.Ok)
            {
                try
                {
                    FileStream fs = new FileStream(System.IO.Path.Combine(tempPath, fileName), FileMode.Open, FileAccess.Read);
                    byte[] bArray = new byte[fs.Length];
                    fs.Read(bArray, 0, bArray.Length);
                    fs.Close();

                    //Compared with the file that was sent
                    retVal = bArray.SequenceEqual(File.ReadAllBytes(_currentEDIDFile.FileName));
                }
                catch (Exception) { retVal = false; }
            }
            else
            {
                retVal = false;
            }
            
            return retVal;
        }

        /// <summary>
        /// Method used by the poll thread to the send the Binary EDIDFile
        /// </summary>
        /// <param name="slot">Input Number</param>
        private void BinaryImport(int slot)
        {
            lock (this)
            {
                try
                {
                    byte[] myArray = new byte[_edidContent.EDIDBuffer.Count + 1];
    
                    myArray[0] = (byte)slot;
                    Array.Copy(_edidContent.EDIDBuffer.ToArray(), 0, myArray, 1, _edidContent.EDIDBuffer.Count);

                    BinaryPacket packet = new BinaryPacket("    EDID");
                    packet.Data = myArray;

                    SISCommand command = new SISCommand(packet);
                    SISCommand returnedCommand = _lanterexDevice.SendSISCommand(command, LanterexDevice.ConnectionBehavior.InitiateCommunications);
                    if (returnedCommand.StrResponse.StartsWith("Bnok"))
                    {
                        if (BinaryExport(slot))
                            NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferSuccessful");
                        else
                            NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferFailed");
                    }
                    else
                    {
                        NotificationString = ResourceLocator.GetResourceString("Fixed_EdidTransferFailed");
                    }
                }
                catch (Exception)
                {
                    HandleConnectionError();
                }
            }
        }
        
        /// <summary>
        /// This method exports the file to the temporary folder  and compares the file in the
        /// temporary folder to the EDIDContent.EDIDBuffer
        /// </summary>
        /// <returns>True if both buffers are equal false otherwise</returns>
        private bool BinaryExport(int slot)
        {
            bool retVal = true;
            try
            {
                //Read die EDID
                BinaryPacket packet = new BinaryPacket("    EDID");
                packet.Data = new byte[] { (byte)slot };

                SISCommand command = new SISCommand(packet);
                SISCommand returnedCommand = _lanterexDevice.SendSISCommand(command, LanterexDevice.ConnectionBehavior.InitiateCommunications);
                
                byte[] buffer = returnedCommand.BinaryDataResponse.Data;
                //Fist byte is a dont care
                if (buffer.Length == _edidContent.EDIDBuffer.Count + 1)
                {
                    //Assigning to the bound EDIDContent causes problems, so the arrays are compared instead.
                    for (int i = 1; i < buffer.Length; i++)
                    {
                        if (buffer[i] != _edidContent.EDIDBuffer[i - 1])
                        {
                            retVal = false;
                            break;
                        }
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }


            return retVal;
        }
        #endregion
        #region Poll and Connection Error

        /// <summary>
        /// Method used to poll the device to check that the device is still connected
        /// </summary>
        private void PollConnectedDevice()
        {
            while (!_isDisposed) // as long as the dialog window sorts on
            {
                _pollEvent.WaitOne();
                while (_lanterexDevice != null) //While there is a instance of the lanterex device
                {
                    Thread.Sleep(2000);
                    lock (this)
                    {
                        try
                        {
                            // Prepare the SISCommand and make it synchronous
                            SISCommand command = new SISCommand("n");
                            _lanterexDevice.SendSISCommand(command,LanterexDevice.ConnectionBehavior.InitiateCommunications);

                        }
                        catch (Exception)
                        {
                            HandleConnectionError();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to handle the basic connection error on any communications mechanism.
        /// </summary>
        private void HandleConnectionError()
        {
            if (_lanterexDevice != null)
            {
                DiscardLanterexDevice();
                NotificationString = ResourceLocator.GetResourceString("Fixed_ConnectionError");
            }
        }

        #endregion

        #endregion

        #region Type Helpers

        /// <summary>
        /// Connection types indexes of connecton comboBox
        /// </summary>
        public enum ConnectionType
        {
            /// <summary>
            /// USB Connection
            /// </summary>
            Usb = 0,

            /// <summary>
            /// Telnet port Connection
            /// </summary>
            Tcp = 1,
        }

        /// <summary>
        /// File transfer method
        /// </summary>
        private enum FileTrasferMethod
        {
            /// <summary>
            /// Linux file transfer method
            /// </summary>
            LinuxFileTransfer = 0,

            /// <summary>
            /// BinarString the method
            /// </summary>
            BinaryString = 1,
        }
        #endregion

    }
}
