/*
 * Disposable, change-notifying contract for a view model with a list of common timings as EDID
 * view models. It has one selected timing, an expander flag, a read-only unavailable flag and a
 * settable output selection command.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDCommonTimingsVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        CommandControl OutputSelectionChangedCommand { get; set; }
        IEnumerable<IEDIDVM> CommonTimings { get; }
        IEDIDVM SelectedCommonTiming { get; set; }
        bool IsCommonTimingExpanded { get; set; }
        bool AreCommonTimingsNotAvailable { get; }
        #endregion
    }
}
