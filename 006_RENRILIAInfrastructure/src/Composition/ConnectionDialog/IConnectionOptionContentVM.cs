using System;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.Infrastructure.Composition.ConnectionDialog
{
    /// <summary>
    /// Interface specification for the All connection option contents.
    /// All inherited connection option content types must implement this
    /// interface.
    /// </summary>
    public interface IConnectionOptionContentVM 
        :ICommandControlSelectable
    {
        event EventHandler<ConnectionSettingsSelectedEventArgs> OnItemSelected;

        event EventHandler<EventArgs> OnCancel;

        IConnectionOptionPresenter Presenter { get; set; }

        void OnClosing();
    }
}
