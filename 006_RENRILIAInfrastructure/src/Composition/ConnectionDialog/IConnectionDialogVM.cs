using System;
using System.Collections.Generic;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    /// <summary>
    /// Interface specification for the main ConnectionDialog view model
    /// </summary>
    public interface IConnectionDialogVM : IViewModel
    {
        /// <summary>
        /// Returns an enumerable of View Models representing selectable options for connection to a device.
        /// </summary>
        IEnumerable<IConnectionOptionContentVM> ConnectionSettingsOptions { get; }

        /// <summary>
        /// Returns or sets the selected ConnectionOption
        /// </summary>
        IConnectionOptionContentVM SelectedOption { get; set; }

        /// <summary>
        /// Returns the current connection settings
        /// </summary>
        IConnectionSettings SelectedConnectionSettings { get; }

        event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        event EventHandler<EventArgs> OnCancel;

        void OnClosingDialog();
    }
}
