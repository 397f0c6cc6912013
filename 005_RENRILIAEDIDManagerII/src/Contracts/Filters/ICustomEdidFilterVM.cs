/*
 * Extends the EDID filter view model with a read-only IEDIDScreener.
 */
using RENRILIA.EDIDManager.II.Contracts.Validation;

namespace RENRILIA.EDIDManager.II.Contracts.Filters
{
    public interface ICustomEDIDFilterVM : IEDIDFilterVM
    {
        IEDIDScreener EdidScreener { get; }
    }
}
