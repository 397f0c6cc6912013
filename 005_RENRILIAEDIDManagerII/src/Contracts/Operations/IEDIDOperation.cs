/*
 * Disposable operation run through a parameterless Execute call.
 */
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Operations
{
    public interface IEDIDOperation : IDisposable
    {
        #region Methods
        void Execute(); 
        #endregion
    }
}
