/*
 * Settable record of HDMI Forum vendor-specific data block fields, extending the common
 * vendor-specific block: version and TMDS character rate, feature flags, deep colour 4:2:0 flags,
 * fixed-rate link and variable refresh fields, and display stream compression capabilities. No
 * field is derived or checked here, so any consistency between them, such as VRRMin against
 * VRRMax, is left to whoever fills the object.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAHDMIForumVendorSpecificDataBlock : CEAVendorSpecificDataBlock, ICEAHDMIForumVendorSpecificDataBlock
    {
        public Supported DualView { get; set; }
        public Supported IndependentView { get; set; }
        public Supported LTE340McscScramble { get; set; }
        public Supported CCBPCI { get; set; }
        public int MaxTMDSCharacterRate { get; set; }
        public Supported OSDDisparity3D { get; set; }
        public Supported RRCapable { get; set; }
        public Supported SCDC { get; set; }
        public int Version { get; set; }
        public Supported DC30Bit420 { get; set; }
        public Supported DC36Bit420 { get; set; }
        public Supported DC48Bit420 { get; set; }
        /// <summary>
        /// FixedLinkRate and DSC_Max_FRL_Rate use EDID library types rather than integers, so their
        /// values are that library's members.
        /// </summary>
        public Max_FRL_Rate FixedLinkRate { get; set; }
        public Supported MDelta { get; set; }
        public Supported CinemaVRR { get; set; }
        public Supported CNMVRR { get; set; }
        public Supported FastVActive { get; set; }
        public Supported ALLM { get; set; }
        public Supported FAPA_Start { get; set; }
        public int VRRMax { get; set; }
        public int VRRMin { get; set; }
        public Supported DSC1p2 { get; set; }
        public Supported DSCNative420 { get; set; }
        public Supported DSCAllBpp { get; set; }
        public Supported DSC16Bpc { get; set; }
        public Supported DSC12Bpc { get; set; }
        public Supported DSC10Bpc { get; set; }
        public DSC_Max_FRL_Rate DSC_Max_FRL_Rate { get; set; }
        public DSC_Max_Slices DSCMaxSlices { get; set; }
        public int DSCTotalChunkBytes { get; set; }
    }
}
