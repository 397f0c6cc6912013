/*
 * Describes a video format through a text form and an integer rank.
 */
namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDVideoFormat
    {
        #region Properties
        string VideoFormatToString { get; }
        int VideoFormatRank { get;}
        #endregion
    }
}
