/*
 * Contract for the EDID content editor: it raises EDIDContentChanged and DiscardChanges as plain
 * EventHandler events and exposes the detailed timings tab view model together with a presenter
 * for that tab.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;

    using RENRILIA.Infrastructure.Interfaces;
    using RENRILIA.Infrastructure.Presenters;

    public interface IEDIDContentEditorVM : IViewModel
    {
        #region Events

        event EventHandler EDIDContentChanged;

        event EventHandler DiscardChanges;

        #endregion Events

        #region Properties

        IDetailedTimingsTabVM DetailedTimingsTabVM { get; }

        IPresenter DetailedTimingsTabPresenter { get; }

        #endregion Properties
    }
}
