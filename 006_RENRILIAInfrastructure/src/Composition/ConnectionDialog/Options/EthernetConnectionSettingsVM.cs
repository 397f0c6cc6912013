/*
 * Turns the Ethernet settings object into the view model for the dialog's Ethernet page, so the
 * settings and the view model are one object. Cancel and Connect commands go to private receivers,
 * which raise OnCancel or OnItemSelected. Connect only raises its event after validation passes
 * and a hostname is present. Recent host addresses come once from the base class's recent-address
 * service and are then cached. UserName and InLineErrorMessage notify on change unless the object
 * is disposing.
 */
using System;
using System.Collections.ObjectModel;
using Snippets;

using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.Infrastructure.Extensions;
using System.Net;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog.Options
{
    /// <summary>
    /// Provides a view model for a ethernet connection sub page within the 
    /// Connection Settings dialog.
    /// </summary>
    [SnippetPropVM(propertyName = "UserName", type = "String")]
    [SnippetPropVM(propertyName = "InLineErrorMessage", type = "String")]
    public class EthernetConnectionSettingsVM : EthernetSettings, IConnectionOptionVM
    {

        public CommandControl CancelCommand { get; protected set; }

        public CommandControl ConnectCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetConnectionSettingsVM" /> class.
        /// </summary>
        public EthernetConnectionSettingsVM()
        {
            //Create our CommandControl object for each command and assign it's CommandReceiver
            this.CancelCommand = new CommandControl();
            // Connect adds no enable conditions here, so it does its own checks inside
            // ConnectCommandReceived.
            this.CancelCommand.CommandReceiver = new CommandReceiverDelegate(this.CancelCommandReceived);
            this.ConnectCommand = new CommandControl();
            this.ConnectCommand.CommandReceiver = new CommandReceiverDelegate(this.ConnectCommandReceived);
        }

        /// <summary>
        /// Lazily filled cache behind MostRecentAddresses; it stays null until the property is
        /// first read.
        /// </summary>
        private ObservableCollection<MostRecentHostAddress> _MostRecentAddresses = null;
        public void SetErrorMessage(string message)
        {
            this.InLineErrorMessage = message;
        }


        public ObservableCollection<MostRecentHostAddress> MostRecentAddresses
        {
            get
            {

                // The collection is built only on the first read. Later changes in the
                // recent-address service do not show, because the cached collection is returned
                // from then on.
                if (_MostRecentAddresses == null)
                {
                    var result = new ObservableCollection<MostRecentHostAddress>();
                    foreach (var i in base.MostRecentHostAddressService.RecentItems())
                    {
                        result.Add(new MostRecentHostAddress(i));
                    }

                    _MostRecentAddresses = new ObservableCollection<MostRecentHostAddress>(result);
                }

                return _MostRecentAddresses;
            }

        }

        public event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        public event EventHandler<EventArgs> OnCancel;

        private void CancelCommandReceived(object args)
        {
            if (this.OnCancel != null)
            {
                this.OnCancel(this, new EventArgs());
            }
        }


        /// <summary>
        /// Empty, so closing the dialog triggers no action in this view model.
        /// </summary>
        public void OnClosing()
        {
        }
        private string _UserName;
        ///<summary>Gets or sets the UserName VM property. </summary>
        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                    // The new value is stored even while disposing, but no change notification is
                    // raised then.
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => UserName);
                }
            }
        }

        private string _InLineErrorMessage;
        ///<summary>Gets or sets the InLineErrorMessage VM property. </summary>
        public string InLineErrorMessage
        {
            get { return _InLineErrorMessage; }
            set
            {
                if (_InLineErrorMessage != value)
                {
                    _InLineErrorMessage = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    RaisePropertyChanged(() => InLineErrorMessage);
                }
            }
        }
        private void ConnectCommandReceived(object args)
        {
            // Connect passes three gates: no validation errors, a hostname that validates, and a
            // non-empty hostname. Each failure returns quietly without raising any event.
            if (this.HasValidationErrors)
            {
                return; //don't allow to proceed if something is wrong
            }

            if (!this.Hostname.Validation.Validate().Value)
            {
                return;
            }

            if (!String.IsNullOrEmpty(this.Hostname.Value))
            {
                IPAddress ip;
                // A hostname that parses as an IP address is replaced with the address's text
                // form; other names stay as typed.
                if (IPAddressExtensions.TryParse(this.Hostname.Value, out ip))
                {
                    this.Hostname.Value = ip.ToString();
                }
            }
            else
            {
                return;
            }

            if (this.OnItemSelected != null)
            {
                // Passes itself as the selected settings, since this view model is an
                // EthernetSettings instance.
                this.OnItemSelected(this, new ConnectionSettingsSelectedEventArgs(this));
            }
        }
    }
}
