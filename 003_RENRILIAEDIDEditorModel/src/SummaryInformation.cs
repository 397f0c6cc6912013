/*
 * Property bag for a display summary: video format, native and maximum resolution, clocks, color
 * space, deep color, audio, HDR, 3D support and color bit depth.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class SummaryInformation : ISummaryInformation
    {
        public string VideoFormat { get; set; }

        public DetailedVideoFormat DetailedVideoFormat { get; set; }

        public Resolution NativeResolution { get; set; }

        /// <summary>
        /// A string, like the result of MaxResolutionInterpreter.Interpret, rather than a
        /// Resolution.
        /// </summary>
        public string MaxResolution { get; set; }
        
        public string MaxPixelClock { get; set; }

        public int MaxTMDSClock { get; set; }

        public IColorSpace ColorSpace { get; set; }

        public string DeepColor { get; set; }

        public AudioFormat AudioType { get; set; }

        public string HDRSupport { get; set; }

        public Supported SupportFor3D { get; set; }

        public string ColorBitDepth { get; set; }        
    }
}
