/*
 * Refresh rates as a list of doubles plus a single text rendering.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDRefreshRates
    {
        #region Properties
        IList<double> RefreshRates { get; }

        string RefreshRateToString { get; }
        #endregion
    }
}
