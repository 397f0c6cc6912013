/*
 * Filter column contract: a named set of ColumnItem entries with one SelectedItem. An event is
 * raised with a ColumnItem when the selection changes, and hooks reset the column or react to
 * content changes.
 */
using RENRILIA.EDIDManager.II.VMs.Filters;
using RENRILIA.EDIDManager.II.VMs.Event_Args;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts.Filters
{
    public interface IFilterColumnVM
    {
        #region Events
        event EventHandler<ColumnItem> OnSelectionChanged;
        #endregion

        #region Properties
        string Name { get; }
        ColumnItem SelectedItem { get; }
        IEnumerable<ColumnItem> Items { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Callers that pass no argument get maintainSelection = true.
        /// </summary>
        void Reset(bool maintainSelection = true);
        void OnContentChanged(EDIDFilterArgs args);
        #endregion
    }

}
