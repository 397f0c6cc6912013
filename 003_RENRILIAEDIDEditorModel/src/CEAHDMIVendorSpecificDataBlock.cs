/*
 * Model of an HDMI vendor-specific data block: physical address, maximum TMDS clock and capability
 * flags, together with lists of colour bit depths, content types, HDMI video descriptors and 3D
 * video entries. Every list is created empty on its first read and kept, so callers append to it
 * directly and never see null.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEAHDMIVendorSpecificDataBlock : CEAVendorSpecificDataBlock, ICEAHDMIVendorSpecificDataBlock
    {
        private IList<string> _colorBitDepth;

        private IList<ContentType> _supportedContentTypes;

        private IList<IShortVideoDescriptor> _hdmiVideoDescriptors;

        /// <summary>
        /// Both 3D lists hold the same entry type, each pairing a video descriptor with its 3D
        /// structures; they are separate lists, so filling one leaves the other unchanged.
        /// </summary>
        private IList<ICEAHDMI3DSupportedVideo> _hdmi3DSupportedVideoData;
        private IList<ICEAHDMI3DSupportedVideo> _hdmi2DVICOrderData;

        public string CECPhysicalAddress { get; set; }
        public int MaximumTMDSClock { get; set; }
        public Supported Is3DSupported { get; set; }

        public IList<string> ColorBitDepth => _colorBitDepth ?? (_colorBitDepth = new List<string>());

        public Supported IsDVIDualSupported { get; set; }
        public Supported IsAudioInfoSupported { get; set; }
        public Supported IsYUV444Supported { get; set; }

        public IList<ContentType> SupportedContentTypes => _supportedContentTypes ?? (_supportedContentTypes = new List<ContentType>());

        /// <summary>
        /// A separate settable flag; it is not kept in step with whether HDMIVideoDescriptors has
        /// entries.
        /// </summary>
        public bool IsHdmiVideoPresent { get; set; }
        public ImageSize ImageSize { get; set; }
        public int MultiPresent3D { get; set; }
        public IList<IShortVideoDescriptor> HDMIVideoDescriptors => _hdmiVideoDescriptors ?? (_hdmiVideoDescriptors = new List<IShortVideoDescriptor>());
        public IList<ICEAHDMI3DSupportedVideo> HDMI3DSupportedVideoData => _hdmi3DSupportedVideoData ?? (_hdmi3DSupportedVideoData = new List<ICEAHDMI3DSupportedVideo>());
        public IList<ICEAHDMI3DSupportedVideo> HDMI2DVICOrderData => _hdmi2DVICOrderData ?? (_hdmi2DVICOrderData = new List<ICEAHDMI3DSupportedVideo>());
    }
}
