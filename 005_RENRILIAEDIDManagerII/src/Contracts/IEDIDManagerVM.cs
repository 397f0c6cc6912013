/*
 * Top-level manager view model contract. It exposes the EDID data repository, the filter, the
 * assignment services and the add-to-library operation. It also exposes seven presenters: editor
 * tabs, library filter, common timings, and the available, favorite, output and grouped libraries.
 */
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDManagerVM :  IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        IEDIDDataRepositoryVM EDIDData { get; }

        IEDIDFilterVM EDIDFilterVM { get; }

        /// <summary>
        /// EDIDAssignment does the assigning, while EDIDAssignmentInputs supplies the selected EDID
        /// and the target inputs.
        /// </summary>
        IEDIDAssignment EDIDAssignment { get; }

        IEDIDAssignmentInputs EDIDAssignmentInputs { get; }

        IEDIDOperation AddEDIDToLibraryOperation { get; }
        #endregion

        #region Presenters
        IPresenter EDIDEditorTabsPresenter { get; }
        IPresenter LibraryFilterPresenter { get; }
        IPresenter CommonTimingsPresenter { get; }
        IPresenter AvailableLibraryPresenter { get; }
        IPresenter FavoriteLibraryPresenter { get; }
        IPresenter OutputLibraryPresenter { get; }
        IPresenter GroupedLibraryPresenter { get; }
        #endregion
    }

}
