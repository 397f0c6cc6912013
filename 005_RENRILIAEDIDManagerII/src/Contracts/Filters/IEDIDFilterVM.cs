/*
 * Filter view model contract. It holds a list of FilterColumnVM columns, an event raised with the
 * column whose selection changed, a clear command, and a check for whether the defaults are
 * selected. ShouldFilter has two overloads, one for EDIDs and one for outputs.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.VMs.Filters;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.EDIDManager.II.VMs.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts.Filters
{
    public interface IEDIDFilterVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        event EventHandler<FilterColumnVM> OnSelectionChanged;
        CommandControl ClearCommand { get; set; }
        IList<FilterColumnVM> Columns { get; }

        #region Methods
        bool AreDefaultsSelected();
        bool ShouldFilter(IEDIDVM edid);
        bool ShouldFilter(IEDIDOutputVM edidOutput);
        #endregion
    }
}
