/*
 * Video format enum whose Description attributes hold short text labels, such as "HDMI 2.0" for
 * HDMIv20. NA is 0 and SingleLinkDVI is 1; later members count up implicitly, so
 * DisplayPortVersion14 ends at 10.
 */
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Enums
{
    public enum EDIDVideoFormat
    {
        [Description("NA")]
        NA = 0,
        [Description("DVI SL")]
        SingleLinkDVI = 1,
        [Description("DVI DL")]
        DualLinkDVI,
        [Description("VGA")]
        VGA,
        [Description("HDMI 1.3")]
        HDMIv13,
        [Description("HDMI 1.4")]
        HDMIv14,
        [Description("HDMI 2.0")]
        HDMIv20,
        [Description("HDMI 2.1")]
        HDMIv21,
        [Description("DP 1.1")]
        DisplayPortVersion11 ,
        [Description("DP 1.2")]
        DisplayPortVersion12,
        [Description("DP 1.4")]
        DisplayPortVersion14
    }
}
