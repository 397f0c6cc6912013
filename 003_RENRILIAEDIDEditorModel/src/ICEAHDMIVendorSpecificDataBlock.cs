/*
 * Contract for the HDMI vendor-specific data block: the CEC physical address as a string, the
 * maximum TMDS clock, capability flags, color bit depths as text and supported content types.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMIVendorSpecificDataBlock : ICEAVendorSpecificDataBlock
    {
        #region Properties

        string CECPhysicalAddress { get; set; }
        int MaximumTMDSClock { get; set; }

        Supported Is3DSupported { get; set; }
        IList<string> ColorBitDepth { get; }
        Supported IsDVIDualSupported { get; set; }
        Supported IsAudioInfoSupported { get; set; }
        Supported IsYUV444Supported { get; set; }
        IList<ContentType> SupportedContentTypes { get; }

        /// <summary>
        /// IsHdmiVideoPresent is a plain bool; the members after it (image size, the 3D
        /// multi-present value and the video and 3D lists) hold the HDMI video section.
        /// </summary>
        bool IsHdmiVideoPresent { get; set; }
        ImageSize ImageSize { get; set; }
        int MultiPresent3D { get; set; }
        IList<IShortVideoDescriptor> HDMIVideoDescriptors { get; }
        IList<ICEAHDMI3DSupportedVideo> HDMI3DSupportedVideoData { get; }
        IList<ICEAHDMI3DSupportedVideo> HDMI2DVICOrderData { get; }

        #endregion
    }
}
