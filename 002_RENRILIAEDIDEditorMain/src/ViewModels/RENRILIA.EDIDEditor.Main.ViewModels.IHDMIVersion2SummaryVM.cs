/*
 * Extends the HDMI summary with an HDR support string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region IHDMIVersion2SummaryVM

    public interface IHDMIVersion2SummaryVM : IHDMISummaryVM
    {
        string HDR { get; }
    }

    #endregion
}
