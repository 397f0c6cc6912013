/*
 * Declares the HDMI vendor-specific block view model: audio, deep-colour, YUV 4:4:4, TMDS clock,
 * content type, latency, image size and CEC address strings, plus lists of HDMI video descriptors
 * and 3D-capable formats.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAHdmiVsdbVM : ICEAVendorSpecificDataBlockVM
    {
        string AudioInfoSupport { get; }
        string DeepColorSupport10Bit { get; }
        string DeepColorSupport12Bit { get; }
        string DeepColorSupport16Bit { get;  }
        string YUV444Support { get; }
        string MaxTMDSClock { get; }
        /// <summary>
        /// These three booleans are the only non-text flags in this contract.
        /// </summary>
        bool IsHdmiVideoPresent { get; }
        bool Is3DSupported { get; }
        string SupportedContentTypes { get; }
        string VideoLatency { get;}
        string InterlacedVideoLatency { get; }
        string AudioLatency { get; }
        string InterlacedAudioLatency { get; }
        string ImageSize { get; }
        IList<string> HDMIVideoDescriptors { get;  }
        bool Is4KSupportAvailable { get; }
        /// <summary>
        /// Each entry pairs a short video descriptor with its supported 3D structure.
        /// </summary>
        IList<ICEAHDMI3DSupportedVideoVM> Supported3DVideo { get; }
        string CECPhyiscalAddress { get; }
    }
}
