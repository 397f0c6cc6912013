/*
 * Wraps one connection option's presenter as a selectable item in the dialog list and relays that
 * presenter's OnItemSelected and OnCancel outward with itself as sender. Replacing the presenter
 * moves the subscriptions to the new one, and OnClosing is passed down to the presenter when one
 * is set.
 */
using System;
using System.Windows;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public class ConnectionOptionContentVM : CommandControlSelectable, IConnectionOptionContentVM
    {
        private IConnectionOptionPresenter _presenter;

        public event EventHandler<EventArgs> OnCancel;
        public event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        public IConnectionOptionPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                // The old presenter is detached before the field changes, because afterwards no
                // reference to it remains; assigning the same presenter again does nothing.
                if (_presenter != null && _presenter != value)
                {
                    UnsubscribeFromPresenter();
                }
                if (_presenter != value)
                {
                    _presenter = value;
                    // Null is accepted and leaves the item with no presenter and no subscriptions.
                    if (_presenter != null)
                    {
                        SubscribeToPresenter();
                    }
                    RaisePropertyChanged(() => Presenter);
                }
            }
        }


        public void OnClosing()
        {
            if (Presenter != null)
            {
                Presenter.OnClosing();
            }
        }


        protected override void CleanUp()
        {
            // Detaches only when a presenter exists, since UnsubscribeFromPresenter dereferences
            // it.
            if (_presenter != null)
            {
                UnsubscribeFromPresenter();
            }
            _presenter = null;
            base.CleanUp();
        }

        private void _presenter_OnCancel(object sender, EventArgs e)
        {
            if (OnCancel != null)
            {
                // The presenter's args are not reused; listeners receive a new EventArgs with this
                // item as sender.
                OnCancel(this, new EventArgs());
            }
        }

        private void _presenter_OnItemSelected(object sender, ConnectionSettingsSelectedEventArgs e)
        {
            if (OnItemSelected != null)
            {
                OnItemSelected(this, e);
            }
        }

        private void SubscribeToPresenter()
        {
            _presenter.OnItemSelected += _presenter_OnItemSelected;
            _presenter.OnCancel += _presenter_OnCancel;
        }

        private void UnsubscribeFromPresenter()
        {
            _presenter.OnItemSelected -= _presenter_OnItemSelected;
            _presenter.OnCancel -= _presenter_OnCancel;
        }
    }
}
