using System;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    /// <summary>
    /// Interface specification for all option presenters
    /// </summary>
    public interface IConnectionOptionPresenter: IPresenter<IConnectionOptionVM>
    {
        /// <summary>
        /// Notifies subscribers when a connection setting has been selected
        /// </summary>
        event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        /// <summary>
        /// Notifies subscribers when the cancel command has been executed
        /// </summary>
        event EventHandler<EventArgs> OnCancel;

        /// <summary>
        /// Marshalls the ClosingDialog event from the root presenter to
        /// this presenter's view model.
        /// </summary>
        void OnClosing();
    }
}
