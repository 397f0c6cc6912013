/*
 * Ties one EDID slot parameter, its connector, a name and state flags to the input or output that
 * owns it, and handles saving its EDID to the local library. The constructor checks every
 * dependency, points the parameter back at this object, creates the save command and subscribes to
 * library activity so the parameter's in-library status is refreshed. CleanUp undoes that
 * subscription and drops all references. Saving asks the user whether to copy or locate an EDID
 * already in the library, warns about unsupported EDIDs, and reports the outcome through
 * OnSaveCompleted. Sub-input collection changes are re-raised through one event, including
 * whole-collection swaps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.Validation;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using Lanterex.Windows.Controls.MessageBox;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    /// <summary>
    /// This class represents EDID Content (EDIDParameter, Connector and Flags)
    /// </summary>
    public class EDIDContentVM : ViewModelBase, IEDIDContentVM
    {
        #region Properties
        /// <summary>
        /// Represents the EDID Parameter.
        /// </summary>
        public IEDIDParameterVM EDIDParameter { get; private set; }

        /// <summary>
        /// Represents the Connector.
        /// </summary>
        public IConnectorVM Connector
        {
            get { return _Connector; }
            // There is no equality check, so every assignment, even of the same connector, raises
            // PropertyChanged.
            private set
            {
                _Connector = value;
                RaisePropertyChanged(() => Connector);
            }
        }
        private IConnectorVM _Connector;

        /// <summary>
        /// Represents the EDIDFlags (i.e. Is Selected, Is Enabled, etc).
        /// </summary>
        public IEDIDFlags Flags { get; private set; }

        /// <summary>
        /// Holds the input or output this content belongs to; the constructor accepts only an
        /// IEDIDInputVM or IEDIDOutputVM here.
        /// </summary>
        public object Owner { get; set; }

        public StringParameterVM Name { get; set; }

        public CommandControl SaveEDID { get; set; }

        private ObservableCollection<IEDIDInputVM> _subInputs;
        /// <summary>
        /// Used for EDID Editor
        /// </summary>
        public ObservableCollection<IEDIDInputVM> SubInputs
        {
            get { return _subInputs; }
            // Each assignment raises PropertyChanged and then moves the collection-change
            // subscription from the old collection to the new one.
            set
            {
                var oldValue = _subInputs;
                _subInputs = value;
                RaisePropertyChanged(() => SubInputs);
                OnSubInputsChanged(oldValue, _subInputs);
            }
        }
        /// <summary>
        /// Listeners get both item-level changes of the current collection and a Replace
        /// notification whenever the whole collection is swapped.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> OnSubInputsCollectionChanged;
        private void OnSubInputsChanged(ObservableCollection<IEDIDInputVM> oldValue,
            ObservableCollection<IEDIDInputVM> newValue)
        {
            // A null new value is swapped for an empty collection so the subscription and the
            // Replace notification still have a list to work with; that collection is not stored
            // in SubInputs.
            newValue = newValue ?? new ObservableCollection<IEDIDInputVM>();
            // Subscribing before unsubscribing keeps exactly one handler when the same collection
            // is assigned again: the handler is added a second time, then one copy is removed.
            newValue.CollectionChanged += NewValue_SubInputsCollectionChanged;

            if (oldValue != null)
            {
                oldValue.CollectionChanged -= NewValue_SubInputsCollectionChanged;
            }
            // A null old value also becomes empty, so the Replace args always carry two lists; for
            // example, assigning a first collection of 3 items reports 3 new items and 0 old ones.
            oldValue = oldValue ?? new ObservableCollection<IEDIDInputVM>(); //To return oldValue with new empty ObservableCollection

            // The sender is the new collection rather than this object, matching the item-level
            // events, whose sender is the collection.
            OnSubInputsCollectionChanged?.Invoke(newValue,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newValue, oldValue));
        }
        /// <summary>
        /// Forwards item-level changes unchanged, with the collection as sender.
        /// </summary>
        private void NewValue_SubInputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnSubInputsCollectionChanged?.Invoke(sender, e);
        }

        public IMenuItem EDIDMenu { get; set; }
        #endregion Properties
        #region Constructor
        public EDIDContentVM(object owner, IConnectorVM connector, IEDIDParameterVM edidParameterVM, StringParameterVM name,
            IEDIDFlags flags, IMenuItem edidMenu = null)
        {
            // Anything other than an input or output view model, including null, is rejected here
            // with the same exception type as the null checks below.
            if (!(owner is IEDIDInputVM) && !(owner is IEDIDOutputVM))
            {
                throw new ArgumentNullException(
                    "owner parameter should be of type 'IEDIDInputVM or IEDIDOutputVM'");
            }
            if (connector == null)
            {
                throw new ArgumentNullException(
                    "connector constructor parameter cannot be null.");
            }
            if (edidParameterVM == null)
            {
                throw new ArgumentNullException(
                    "edidParameterVM constructor parameter cannot be null.");
            }
            if (name == null)
            {
                throw new ArgumentNullException(
                    "name constructor parameter cannot be null.");
            }
            if (flags == null)
            {
                throw new ArgumentNullException(
                    "flags constructor parameter cannot be null. Please create 'EDIDInputFlagsVM instance' for Inputs, OR 'EDIDFlagsVM instance' for Outputs.");
            }

            Owner = owner;
            Connector = connector;
            Name = name;
            Flags = flags;
            EDIDParameter = edidParameterVM;
            // The parameter is pointed back at this content so it can reach the owner;
            // EDIDParameterVM uses this link to tell whether it serves an output.
            EDIDParameter.Owner = this;
            EDIDMenu = edidMenu;
            // Init runs last because its event handler reads EDIDParameter, which must already be
            // assigned.
            Init();
        }
        #endregion Constructor
        #region Init Methods
        private void Init()
        {
            SaveEDID = new CommandControl
            {
                CommandReceiver = new CommandReceiverDelegate(SaveEDIDHandler)
            };

            // This subscription ties the object to the library service; CleanUp removes it, and
            // without that the service would keep this view model alive and keep calling it back.
            GetService<IEDIDLibraryService>().OnLibraryActivity += Service_OnLibraryActivity;
        }

        private void Service_OnLibraryActivity(object sender, EDIDLibraryActivityEventArgs e)
        {
            // Any library activity can change whether this EDID is in the library, so the
            // in-library flag is recomputed for the current EDID.
            EDIDParameter.EDID.UpdateIsEDIDInLibraryAsync();
        }
        #endregion Init Methods
        #region Action handlers
        private void SaveEDIDHandler(object sender)
        {
            // Repeated save requests while a save is running are ignored.
            if (EDIDParameter.EDID.IsSaveEdidOperationInProgress)
            {
                return;
            }

            // Custom captions map Yes to creating a copy and No to locating the original, plus
            // Cancel and OK, so the same settings fit both the three-button and the OK-only boxes
            // below.
            var msgBoxSettings = new AdvancedMessageBoxSettings(
                MessageBoxExtendedButton.NonStandard, false, "")
            {
                CustomButtonCaptions =
                {
                    [MessageBoxResult.Yes] = ResourceLocator.GetResourceString("BtnCaption_CreateCopy"),
                    [MessageBoxResult.No] = ResourceLocator.GetResourceString("BtnCaption_LocateOriginal"),
                    [MessageBoxResult.Cancel] = ResourceLocator.GetResourceString("Fixed_Cancel"),
                    [MessageBoxResult.OK] = ResourceLocator.GetResourceString("Fixed_OK")
                }
            };
            // An EDID already in the library is not saved straight away: the user chooses between
            // saving a copy and finding the existing entry.
            if (EDIDParameter.EDID.IsEDIDInLibrary)
            {
                string caption = ResourceLocator.GetResourceString("Fixed_EDIDMinder");
                IMessageBoxService messageBoxService = GetService<IMessageBoxService>();
                string messageText = ResourceLocator.GetResourceString("MsgBox_CreateCopyMessage");

                // For unsupported EDIDs, the incompatibility text is appended to the same question
                // after a blank line.
                if (!EDIDParameter.EDID.IsSupported)
                    messageText += "\n\n" + ResourceLocator.GetResourceString("MsgBox_IncompatibleWithProductMsg");

                var answer = messageBoxService.Show(messageText, caption, MessageBoxButton.YesNoCancel,
                        System.Windows.MessageBoxImage.Warning, msgBoxSettings);
                // Yes saves a copy, No brings the existing library entry into view, and Cancel or
                // closing the box does nothing.
                if (answer == MessageBoxResult.Yes)
                {
                    EDIDParameter.EDID.SaveEDID(OnSaveCompleted);
                }
                else if (answer == MessageBoxResult.No)
                {
                    GetService<IEDIDLibraryService>().TriggerOnSearchAndBringEDIDIntoViewEvent(EDIDParameter.EDID.EDIDFile);
                }
            }
            else
            {
                // For an EDID not yet in the library, the incompatibility notice is only
                // informational; saving goes ahead whatever the user clicks.
                if (!EDIDParameter.EDID.IsSupported)
                {
                    IMessageBoxService messageBoxService = GetService<IMessageBoxService>();
                    string messageText = ResourceLocator.GetResourceString("MsgBox_IncompatibleWithProductMsg");
                    string caption = ResourceLocator.GetResourceString("Fixed_EDIDMinder");

                    messageBoxService.Show(messageText, caption, MessageBoxButton.OK, msgBoxSettings);
                }

                EDIDParameter.EDID.SaveEDID(OnSaveCompleted);
            }
        }

        /// <summary>
        /// Callback passed to SaveEDID: on success it shows a confirmation and brings the saved
        /// EDID into view in the library, and on failure it shows an error.
        /// </summary>
        public void OnSaveCompleted(bool success, IEDIDFileVM edid)
        {
            var msgBoxSettings = new AdvancedMessageBoxSettings(
                MessageBoxExtendedButton.OneButton, "")
            {
                Icon = MessageBoxImageEx.TaskComplete,
                CustomButtonCaptions = { [MessageBoxResult.OK] = ResourceLocator.GetResourceString("Fixed_Close") }
            };

            string caption = ResourceLocator.GetResourceString("Fixed_EDIDMinder");
            IMessageBoxService messageService;
            messageService = GetService<IMessageBoxService>();
            if (success)
            {
                messageService.Show(ResourceLocator.GetResourceString("MsgBox_AddEDIDToLocalLibraryMessage"),
                    caption, MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.None, msgBoxSettings);
                GetService<IEDIDLibraryService>().TriggerOnSearchAndBringEDIDIntoViewEvent(edid);
            }
            else
            {
                // The same settings object is reused with only the icon switched to Error, so the
                // Close caption is kept.
                msgBoxSettings.Icon = MessageBoxImageEx.Error;

                messageService.Show(ResourceLocator.GetResourceString("MsgBox_AddEDIDToLocalLibraryFailedMessage"),
                    caption, MessageBoxButton.OK, System.Windows.MessageBoxImage.None, msgBoxSettings);
            }
        }
        #endregion Action handlers
        #region Public Methods
        /// <summary>
        /// Swaps the connector and, only when the current validator is an EDIDValidator, rebuilds
        /// it for the new connector and the given unsupported timings; a null or other validator is
        /// left in place.
        /// </summary>
        public void UpdateConnector(IConnectorVM connector, IList<IEDIDTiming> unsupportedTimings)
        {
            Connector = connector;

            if (EDIDParameter.Validator as EDIDValidator != null)
            {
                EDIDParameter.Validator = Disposable(new EDIDValidator(EDIDParameter, Connector, unsupportedTimings));
            }
        }

        /// <summary>
        /// Unlike the overload above, this one replaces the validator unconditionally, even with
        /// null.
        /// </summary>
        public void UpdateConnector(IConnectorVM connector, IEDIDValidator validator)
        {
            Connector = connector;
            EDIDParameter.Validator = validator;
        }
        #endregion Public Methods
        #region CleanUp
        protected override void CleanUp()
        {
            // Removes the subscription made in Init before base cleanup runs.
            GetService<IEDIDLibraryService>().OnLibraryActivity -= Service_OnLibraryActivity;

            base.CleanUp();
            Owner = null;
            // Clearing Connector goes through its setter and raises PropertyChanged; the other
            // references are cleared without notification.
            Connector = null;
            Name = null;
            Flags = null;
            EDIDParameter = null;
            EDIDMenu = null;
        }
        #endregion CleanUp
    }
}
