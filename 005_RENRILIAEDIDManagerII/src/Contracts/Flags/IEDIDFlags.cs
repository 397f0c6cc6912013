/*
 * Disposable state flags for an EDID item. They cover selection, with an OnSelected event, enabled
 * and supported switches, a tooltip, and a ConnectedStatus business rule that holds a bool.
 */
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.Infrastructure.ViewModels;
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Flags
{
    public interface IEDIDFlags : IDisposable
    {
        event EventHandler OnSelected;
        #region Conditions/Business Rules
        bool IsSelected { get; set; }

        bool IsEnabled { get; set; }

        bool IsEDIDSupported { get; set; }

        string ToolTip { get; set; }

        BusinessRule<bool> ConnectedStatus { get; set; }
        #endregion
    }
}
