/*
 * Base for the presenters of single connection options. It listens to its own ViewModel property
 * change, moves its OnItemSelected and OnCancel handlers from the previous view model to the new
 * one, and re-raises those events with itself as sender. OnClosing is forwarded to the current
 * view model, and subclasses supply the view and assign the view model.
 */
using System;
using System.ComponentModel;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public abstract class ConnectionOptionPresenterBase : PresenterBase<IConnectionOptionVM>, IConnectionOptionPresenter
    {
        public event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;
        public event EventHandler<EventArgs> OnCancel;

        public void OnClosing()
        {
            if (ViewModel != null)
            {
                ViewModel.OnClosing();
            }
        }

        /// <summary>
        /// Holds the view model that is currently subscribed; when ViewModel changes this still
        /// points at the old one, which is what UnsubscribeFromEvents needs.
        /// </summary>
        private IConnectionOptionVM localVM;
        public ConnectionOptionPresenterBase()
        {
            // Hooked in the constructor so that a view model assigned in a derived constructor,
            // which runs after this one, gets its events wired.
            PropertyChanged += ViewModel_PropertyChanged;
        }


        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyHelper.GetPropertyName<ConnectionOptionPresenterBase>(o => o.ViewModel))
            {
                // The order matters: detach from the previous view model, record the new one, then
                // attach, so only one view model is subscribed at a time.
                UnsubscribeFromEvents();
                localVM = ViewModel;
                SubscribeToEvents();
            }
        }

        private void SubscribeToEvents()
        {
            if (localVM != null)
            {
                localVM.OnItemSelected += ViewModel_OnItemSelected;
                localVM.OnCancel += ViewModel_OnCancel;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (localVM != null)
            {
                localVM.OnItemSelected -= ViewModel_OnItemSelected;
                localVM.OnCancel -= ViewModel_OnCancel;
            }
        }

        private void ViewModel_OnItemSelected(object sender, ConnectionSettingsSelectedEventArgs e)
        {
            if (OnItemSelected != null)
            {
                OnItemSelected(this, e);
            }
        }

        private void ViewModel_OnCancel(object sender, EventArgs e)
        {
            if (OnCancel != null)
            {
                // Forwards with a new EventArgs rather than the one received.
                OnCancel(this, new EventArgs());
            }
        }

        protected override void CleanUp()
        {
            UnsubscribeFromEvents();
            localVM = null;
            base.CleanUp();
        }
    }
}
