/*
 * Keeps the list of connection options shown in the dialog and funnels their selection and cancel
 * events into its own OnItemSelected and OnCancel, which the dialog presenter listens to. Options
 * enter and leave the list through the add and remove methods, which attach or detach the
 * forwarding handlers and raise a change for ConnectionSettingsOptions. SelectedOption is limited
 * to members of that list, and a closing notice is passed on to every option in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public abstract class ConnectionDialogVMBase : ViewModelBase, IConnectionDialogVM
    {
        private List<IConnectionOptionContentVM> _connectionOptions = new List<IConnectionOptionContentVM>();
        private IConnectionOptionContentVM _selectedOption;
        private IConnectionSettings _selectedConnectionSettings;

        /// <summary>
        /// Items added to the list by any other route would lack the forwarding handlers that
        /// AddConnectionOptionContentVM attaches.
        /// </summary>
        public IEnumerable<IConnectionOptionContentVM> ConnectionSettingsOptions { get { return _connectionOptions.AsEnumerable(); } }

        public IConnectionOptionContentVM SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // Null is allowed and clears the selection; any other value must already have been
                // added, or the setter throws.
                if (value != null && !ConnectionSettingsOptions.Contains(value))
                {
                    throw new InvalidOperationException(
                        $"The value assigned to SelectedOption is not in the list of ConnectionSettingsOptions");
                }
                // Assigning the option that is already selected raises no change notification.
                if (_selectedOption != value)
                {
                    _selectedOption = value;
                    RaisePropertyChanged(() => SelectedOption);
                }
            }
        }

        public event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;
        public event EventHandler<EventArgs> OnCancel;

        public IConnectionSettings SelectedConnectionSettings
        {
            get { return _selectedConnectionSettings; }
            protected set
            {
                if (_selectedConnectionSettings != value)
                {
                    _selectedConnectionSettings = value;
                    RaisePropertyChanged(() => SelectedConnectionSettings);
                }
            }
        }

        public virtual void OnClosingDialog()
        {
            foreach (var item in _connectionOptions)
            {
                item.OnClosing();
            }
        }

        public void RemoveCConnectionOptionContentVM(IConnectionOptionContentVM connectionOptionContent)
        {
            // Unknown items are ignored, and so are calls made while the object is disposing, so
            // removing the same option twice does nothing the second time.
            if (!_connectionOptions.Contains(connectionOptionContent)) { return; }
            if (IsDisposing) { return; }
            connectionOptionContent.OnItemSelected -= commandContentItem_OnItemSelected;
            connectionOptionContent.OnCancel -= commandContentItem_OnCancel;
            _connectionOptions.Remove(connectionOptionContent);
            RaisePropertyChanged(() => ConnectionSettingsOptions);
        }

        public void AddConnectionOptionContentVM(IConnectionOptionContentVM connectionOptionContent)
        {
            // Duplicates are ignored, which keeps each option subscribed once and so forwarded
            // once per event.
            if (_connectionOptions.Contains(connectionOptionContent)) { return; }
            if (IsDisposing) { return; }
            connectionOptionContent.OnItemSelected += commandContentItem_OnItemSelected;
            connectionOptionContent.OnCancel += commandContentItem_OnCancel;
            _connectionOptions.Add(connectionOptionContent);
            RaisePropertyChanged(() => ConnectionSettingsOptions);
        }

        private void commandContentItem_OnCancel(object sender, EventArgs e)
        {
            // Raises with this view model as sender and a new EventArgs, so listeners cannot tell
            // which option cancelled.
            OnCancel?.Invoke(this, new EventArgs());
        }

        private void commandContentItem_OnItemSelected(object sender, ConnectionSettingsSelectedEventArgs e)
        {
            // Passes the option's args through unchanged, so the chosen settings reach the
            // listener as they were.
            OnItemSelected?.Invoke(this, e);
        }

        protected override void CleanUp()
        {
            // Handlers are detached before the list is cleared so the options no longer call back
            // into this object.
            foreach (var vm in _connectionOptions)
            {
                vm.OnItemSelected -= commandContentItem_OnItemSelected;
                vm.OnCancel -= commandContentItem_OnCancel;
            }
            _connectionOptions.Clear();
            _connectionOptions = null;
            base.CleanUp();
        }
    }
}
