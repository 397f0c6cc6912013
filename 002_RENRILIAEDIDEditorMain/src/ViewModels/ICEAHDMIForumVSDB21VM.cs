/*
 * Extends the HDMI Forum vendor-specific block view model with fixed-rate link, variable refresh,
 * ALLM and DSC fields, each exposed as a preformatted string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAHDMIForumVSDB21VM : ICEAHDMIForumVSDBVM
    {
        string FixedRateLink { get;}
        string MDelta { get;  }
        string CinemaVRR { get; }
        string CNMVRR { get; }
        string FastVActive { get; }
        string ALLM { get; }
        string FAPA_Start { get; }
        /// <summary>
        /// VRRMin and VRRMax bound the variable refresh range, and the DSC-prefixed members below
        /// them group the compression capabilities.
        /// </summary>
        string VRRMax { get; }
        string VRRMin { get; }
        string DSC1p2 { get; }
        string DSCNative420 { get;  }
        string DSCAllBpp { get; }
        string DSC16Bpc { get; }
        string DSC12Bpc { get; }
        string DSC10Bpc { get; }
        string DSCFixedRateLink { get;  }
        string DSCMaxSlices { get; }
        string DSCTotalChunkBytes { get; }
    }
}
