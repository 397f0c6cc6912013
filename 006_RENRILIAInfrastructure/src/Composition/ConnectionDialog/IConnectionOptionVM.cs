using System;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    /// <summary>
    /// Interface specification for all connection option VMs. Inheriting
    /// connection option VMs must implement this interface
    /// </summary>
    public interface IConnectionOptionVM : IViewModel
    {
        event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        event EventHandler<EventArgs> OnCancel;

        void OnClosing();
    }
}
