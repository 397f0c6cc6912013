/*
 * Inputs box view model contract with the EDID data repository, an all-inputs-selected toggle,
 * assign and assign-all commands, input drag-and-drop and a menu. Its commands mirror those of
 * IEDIDInputsBoxTabVM, but it has no input collection of its own, only EDIDData.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.EDIDManager.II.Contracts.Serializers;
using RENRILIA.EDIDManager.II.Drag_Drop;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDInputsBoxVM : IEDIDMenu, IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        bool AreAllInputsSelected { get; set; }
        IEDIDDataRepositoryVM EDIDData { get; set; }
        CommandControl AssignCommand { get; set; }
        CommandControl AssignAllCommand { get; set; }
        InputDragDrop InputDragDrop { get; set; }
        #endregion
    }
}
