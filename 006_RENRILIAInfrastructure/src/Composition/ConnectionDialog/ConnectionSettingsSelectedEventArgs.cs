/*
 * Carries the connection settings picked in an option, passed unchanged from the option view model
 * up to the dialog presenter, which stores them.
 */
using System;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    public class ConnectionSettingsSelectedEventArgs : EventArgs
    {
        public IConnectionSettings SelectedConnectionSettings { get; set; }

        public ConnectionSettingsSelectedEventArgs(IConnectionSettings selectedConnectionSettings)
        {
            SelectedConnectionSettings = selectedConnectionSettings;
        }
    }
}
