/*
 * Editor tabs view model contract. It exposes whether an EDID is open, the selected tab index, and
 * four presenters for match-output, inputs box, report and editor content.
 */
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDEditorTabsVM :  IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        bool IsEDIDOpened { get; }
        int SelectedTabIndex { get; set; }

        IPresenter MatchOutputPresenter { get; }
        IPresenter InputsBoxPresenter { get; }
        IPresenter EDIDReportPresenter { get; }
        IPresenter EDIDEditorPresenter { get; }
        #endregion
    }
}
