/*
 * View model contract for the available EDID library. It has commands to open the library link and
 * to browse and add files, drag-and-drop support, the EDID data repository, an add-to-library
 * operation, view flags and a settable file-name search text. IEDIDMenu adds a menu.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Drag_Drop;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDAvailableLibraryVM :  IEDIDMenu, IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        CommandControl OpenLibraryLinkCommand { get; set; }
        CommandControl BrowseAddLibraryCommand { get; set; }
        AvailableDragDrop AvailableDragDrop { get; set; }
        IEDIDDataRepositoryVM EDIDData { get; }
        IEDIDOperation AddEDIDToLibraryOperation { get; }
        IEDIDAvailableLibraryViewFlags AvailableLibraryFlags { get; }
        string LibraryLink { get; }
        string SearchFileNameText { get; set; }
        #endregion
    }
}
