/*
 * Contract for view models that carry a settable menu item.
 */
using RENRILIA.Infrastructure.Control;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDMenu
    {
        #region Properties
        IMenuItem Menu { get; set; }
        #endregion
    }
}
