/*
 * One tab of the inputs box. It has an observable input collection, an all-selected toggle, assign
 * and assign-all commands, view flags and drag-and-drop. IEDIDInputsBoxDualVM holds one of these
 * as its second tab.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Drag_Drop;
using RENRILIA.EDIDManager.II.VMs.Flags;
using System;
using System.Collections.ObjectModel;
using RENRILIA.Infrastructure.Interfaces;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDInputsBoxTabVM :  IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        bool AreAllInputsSelected { get; set; }
        ObservableCollection<IEDIDInputVM> InputsCollection { get; set; }
        InputsBoxViewFlags TabFlags { get; set; }
        CommandControl AssignCommand { get; set; }
        CommandControl AssignAllCommand { get; set; }
        InputDragDrop TabDragDrop { get; set; }
        #endregion
    }
}
