/*
 * Contract for the HDMI Forum vendor-specific data block, extending the generic vendor-specific
 * block with a version, a maximum TMDS character rate and a set of capability flags.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAHDMIForumVendorSpecificDataBlock : ICEAVendorSpecificDataBlock
    {
        int Version { get; set; }
        int MaxTMDSCharacterRate { get; set; }
        Supported OSDDisparity3D { get; set; }
        Supported DualView { get; set; }
        Supported IndependentView { get; set; }

        Supported LTE340McscScramble { get; set; }
        Supported CCBPCI { get; set; }
        Supported RRCapable { get; set; }
        Supported SCDC { get; set; }
        Supported DC30Bit420 { get; set; }
        Supported DC36Bit420 { get; set; }
        Supported DC48Bit420 { get; set; }

        /// <summary>
        /// FixedLinkRate is typed Max_FRL_Rate, while DSC_Max_FRL_Rate below uses the bit-shifted
        /// DSC_Max_FRL_Rate enum, so the two rate values are not interchangeable.
        /// </summary>
        Max_FRL_Rate FixedLinkRate { get; set; }
        Supported MDelta { get; set; }
        Supported CinemaVRR { get; set; }
        Supported CNMVRR { get; set; }
        Supported FastVActive { get; set; }
        Supported ALLM { get; set; }
        Supported FAPA_Start { get; set; }
        /// <summary>
        /// VRRMax and VRRMin are plain integers, and this contract fixes no range or ordering
        /// between them.
        /// </summary>
        int VRRMax { get; set; }
        int VRRMin { get; set; }


        /// <summary>
        /// Display Stream Compression fields: support flags, an ordinal enum for the maximum slice
        /// count and a plain integer for total chunk bytes.
        /// </summary>
        Supported DSC1p2 { get; set; }
        Supported DSCNative420 { get; set; }
        Supported DSCAllBpp { get; set; }
        Supported DSC16Bpc { get; set; }
        Supported DSC12Bpc { get; set; }
        Supported DSC10Bpc { get; set; }
        DSC_Max_FRL_Rate DSC_Max_FRL_Rate { get; set; }
        DSC_Max_Slices DSCMaxSlices { get; set; }
        int DSCTotalChunkBytes { get; set; }
    }
}
