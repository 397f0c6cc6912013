/*
 * Display capability summary for presentation. Most values are preformatted strings, while native
 * resolution, TMDS clock, color space, audio type and 3D support keep typed values.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ISummaryInformation
    {
        string VideoFormat { get; set; }
        DetailedVideoFormat DetailedVideoFormat { get; set; }
        Resolution NativeResolution { get; set; }
        string MaxResolution { get; set; }
        string MaxPixelClock { get; set; }
        /// <summary>
        /// The value from the VSDB.
        /// </summary>
        int MaxTMDSClock { get; set; }
        IColorSpace ColorSpace { get; set; }
        string DeepColor { get; set; }
        AudioFormat AudioType { get; set; }
        string HDRSupport { get; set; }
        Supported SupportFor3D { get; set; }
        string ColorBitDepth { get; set; }
    }
}
