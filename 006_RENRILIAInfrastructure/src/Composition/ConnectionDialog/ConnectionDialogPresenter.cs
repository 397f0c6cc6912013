/*
 * Hosts the connection dialog in a ConnectionWindow and turns the two outcomes of its view model
 * into a dialog result. An item-selected event stores the chosen settings and closes with true,
 * and a cancel clears them and closes with false. The current view model is also kept in localVM
 * so the handlers can be moved when ViewModel is replaced. When the dialog is closing, that view
 * model is told through OnClosingDialog so its options can react.
 */
using System;
using RENRILIA.Infrastructure.EventArguments;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public class ConnectionDialogPresenter : DialogPresenterBase<IConnectionDialogVM>, IConnectionDialogPresenter<IConnectionDialogVM>
    {
        private IConnectionDialogVM localVM;

        public ConnectionDialogPresenter(IConnectionDialogVM vm = null)
        {
            // Once ViewModel holds the new value, the old view model can only be reached through
            // localVM, so unsubscribing has to happen before localVM is overwritten.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == PropertyHelper.GetPropertyName<ConnectionDialogPresenter>(o => o.ViewModel))
                {
                    UnsubscribeFromEvents();
                    localVM = ViewModel;
                    SubscribeToEvents();
                }
            };
            OnDialogClosing += (s, e) =>
            {
                if (localVM != null)
                {
                    localVM.OnClosingDialog();
                }
            };

            localVM = vm;
            ViewModel = localVM;
        }

        public IConnectionSettings SelectedConnectionSettings { get; set; }
        /// <summary>
        /// Walks from the dialog view model through the selected option and its Presenter to the
        /// inner option view model, so it needs a selected option with a Presenter set.
        /// </summary>
        public IConnectionOptionVM SelectedOptionVM => ViewModel.SelectedOption.Presenter.ViewModel;

        protected override void CleanUp()
        {
            // Unsubscribing comes before localVM is cleared because it needs that reference to
            // detach.
            UnsubscribeFromEvents();
            SelectedConnectionSettings = null;
            localVM = null;
            base.CleanUp();
        }

        /// <summary>
        /// Supplies no view model here; the one used is the constructor argument or one assigned to
        /// ViewModel later.
        /// </summary>
        protected override IConnectionDialogVM InstantiateViewModel()
        {
            return null;
        }

        protected override System.Windows.Window InstantiateWindow()
        {
            return new ConnectionWindow();
        }


        private void localVM_OnCancel(object sender, EventArgs e)
        {
            SelectedConnectionSettings = null;
            CloseDialog(false);
        }

        private void localVM_OnItemSelected(object sender, ConnectionSettingsSelectedEventArgs e)
        {
            SelectedConnectionSettings = e.SelectedConnectionSettings;
            CloseDialog(true);
        }

        private void SubscribeToEvents()
        {
            localVM.OnItemSelected += localVM_OnItemSelected;
            localVM.OnCancel += localVM_OnCancel;
        }

        private void UnsubscribeFromEvents()
        {
            if (localVM != null)
            {
                localVM.OnItemSelected -= localVM_OnItemSelected;
                localVM.OnCancel -= localVM_OnCancel;
            }
        }
    }
}
