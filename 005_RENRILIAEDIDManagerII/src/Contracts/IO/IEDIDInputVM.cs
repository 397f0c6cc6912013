/*
 * Input view model that wraps a single EDID content object, with change notification and disposal.
 */
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts.IO
{
    public interface IEDIDInputVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Members
        IEDIDContentVM EDIDContent { get; }
        #endregion
    }
}
