/*
 * Timing data exposed as a single text rendering.
 */
namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDTiming
    {
        #region Properties
        string TimingsToString { get; }
        #endregion
    }
}
