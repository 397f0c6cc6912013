/*
 * Audio format exposed as text together with an integer rank.
 */
namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDAudioFormat
    {
        #region Properties
        string AudioFormatToString { get; }
        int AudioFormatRank { get; }
        #endregion
    }
}
