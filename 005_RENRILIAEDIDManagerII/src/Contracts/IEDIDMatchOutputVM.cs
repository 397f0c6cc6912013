/*
 * Match-output view model contract: a settable command, a settable data repository, and
 * MatchOutput, which returns a bool.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDMatchOutputVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        CommandControl MatchOutputCommand { get; set; }
        IEDIDDataRepositoryVM EDIDData { get; set; }
        #endregion

        #region Methods
        bool MatchOutput();
        #endregion

    }
}
