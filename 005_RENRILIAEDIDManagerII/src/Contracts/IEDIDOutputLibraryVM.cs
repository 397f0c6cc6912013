/*
 * Output library view model contract with a menu, a settable data repository and a read-only
 * IsAnyOutputConnected condition delegate.
 */
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDOutputLibraryVM :  IEDIDMenu, IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        IEDIDDataRepositoryVM EDIDData { get; set; }

        #region Conditions
        ConditionDelegate IsAnyOutputConnected { get; }
        #endregion
        #endregion
    }
}
