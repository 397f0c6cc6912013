/*
 * Favorites library view model contract with a menu and a settable EDID data repository.
 */
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDFavoriteLibraryVM :  IEDIDMenu, IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        IEDIDDataRepositoryVM EDIDData { get; set; }
        #endregion
    }
}
