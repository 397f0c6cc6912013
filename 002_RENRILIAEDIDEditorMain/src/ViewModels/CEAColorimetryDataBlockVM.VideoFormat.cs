/*
 * Groups the colorimetry block's video format into HDMI 2.x and DisplayPort 1.2/1.4 with two
 * checks. Each check compares the shared _videoFormat field against a pair of enum values.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;

    public partial class CEAColorimetryDataBlockVM
    {
        /// <summary>HDMI 2.0 and 2.1 formats.</summary>
        private bool IsHDMIVersion2()
        {
            return _videoFormat == DetailedVideoFormat.HDMIv20 || _videoFormat == DetailedVideoFormat.HDMIv21;
        }

        /// <summary>DisplayPort 1.2 and the later 1.4 format.</summary>
        private bool IsDisplayPortVersion12()
        {
            return _videoFormat == DetailedVideoFormat.DisplayPortVersion12 || _videoFormat == DetailedVideoFormat.DisplayPortVersion14;
        }
    }
}
