/*
 * Presents an HDMI 3D speaker allocation descriptor from the EDID library as a dictionary from 3D
 * speaker channel to Yes or No. The dictionary is built once, on the first read of
 * SpeakerAllocations, from the wrapped descriptor and then cached. Later changes to the wrapped
 * descriptor are therefore not reflected, while edits made through the dictionary stay.
 * AllocationType is a separate settable value not taken from the wrapped descriptor.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    using System.Collections.Generic;

    public class CEAHDMI3DSpeakerAllocationDescriptor : ICEAHDMI3DSpeakerAllocationDescriptor
    {
        /// <summary>
        /// Source of every speaker flag; it is read only inside InitializeSpeakerAllocationValues,
        /// so it must be non-null by the first read of SpeakerAllocations, or that read throws a
        /// NullReferenceException before anything is cached.
        /// </summary>
        private readonly ICEAHdmi3DSpeakerAllocationDescriptor _hdmi3DSpeakerAllocationDescriptor;
        /// <summary>
        /// Null until first read; once set it stays the same instance for the object's lifetime,
        /// and since it is a plain mutable Dictionary callers can overwrite any channel's value.
        /// </summary>
        private IDictionary<SpeakerAllocationChannel3D, Supported> _speakerAllocations;

        public CEAHDMI3DSpeakerAllocationDescriptor(ICEAHdmi3DSpeakerAllocationDescriptor hdmi3DSpeakerAllocationDescriptor)
        {
            _hdmi3DSpeakerAllocationDescriptor = hdmi3DSpeakerAllocationDescriptor;
        }

        /// <summary>
        /// Stored as given; it plays no part in building the speaker map.
        /// </summary>
        public int AllocationType { get; set; }

        /// <summary>
        /// The null-coalescing assignment runs the initializer only while the cache is null, so
        /// repeated reads neither rebuild the map nor discard edits made through it.
        /// </summary>
        public IDictionary<SpeakerAllocationChannel3D, Supported> SpeakerAllocations => _speakerAllocations ?? (_speakerAllocations = InitializeSpeakerAllocationValues());

        /// <summary>
        /// Builds one entry for each of the 20 SpeakerAllocationChannel3D keys listed here, mapping
        /// a library flag to Yes only when it equals that flag's matching ..._Support member and to
        /// No for every other value. For example, if BC_3D is SupportedBC_3D_Support the BC entry
        /// is Yes, otherwise No. The keys are all distinct, which the collection initializer needs,
        /// since a repeated key would make Add throw an ArgumentException.
        /// </summary>
        private IDictionary<SpeakerAllocationChannel3D, Supported> InitializeSpeakerAllocationValues()
        {
            return new Dictionary<SpeakerAllocationChannel3D, Supported>
            {
                {
                    SpeakerAllocationChannel3D.BC,
                    _hdmi3DSpeakerAllocationDescriptor.BC_3D.Equals(BC_3D.SupportedBC_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.BLBR,
                    _hdmi3DSpeakerAllocationDescriptor.BL_BR_3D.Equals(BL_BR_3D.SupportedBL_BR_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.BtFC,
                    _hdmi3DSpeakerAllocationDescriptor.BtFC_3D.Equals(BtFC_3D.SupportedBtFC_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.BtFLBtFR,
                    _hdmi3DSpeakerAllocationDescriptor.BtFL_BtFR_3D.Equals(BtFL_BtFR_3D.SupportedBtFL_BtFR_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.FC,
                    _hdmi3DSpeakerAllocationDescriptor.FC_3D.Equals(FC_3D.SupportedFC_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.FLCFRC,
                    _hdmi3DSpeakerAllocationDescriptor.FLC_FRC_3D.Equals(FLC_FRC_3D.SupportedFLC_FRC_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.FLFR,
                    _hdmi3DSpeakerAllocationDescriptor.FL_FR_3D.Equals(FL_FR_3D.SupportedFL_FR_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.FLWFRW,
                    _hdmi3DSpeakerAllocationDescriptor.FLW_FRW_3D.Equals(FLW_FRW_3D.SupportedFLW_FRW_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.LFE1,
                    _hdmi3DSpeakerAllocationDescriptor.LFE1_3D.Equals(LFE1_3D.SupportedLFE1_3D_Support)
                                               ? Supported.Yes
                                               : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.LFE2,
                    _hdmi3DSpeakerAllocationDescriptor.LFE2_3D.Equals(LFE2_3D.SupportedLFE2_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.LSdLRd,
                    _hdmi3DSpeakerAllocationDescriptor.LSd_LRd_3D.Equals(LSd_LRd_3D.SupportedLSd_LRd_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.LSRS,
                    _hdmi3DSpeakerAllocationDescriptor.LS_RS_3D.Equals(LS_RS_3D.SupportedLS_RS_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.SiLSiR,
                    _hdmi3DSpeakerAllocationDescriptor.SiL_SiR_3D.Equals(SiL_SiR_3D.SupportedSiL_SiR_3D_Support)
                                               ? Supported.Yes
                                               : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpBC,
                    _hdmi3DSpeakerAllocationDescriptor.TpBC_3D.Equals(TpBC_3D.SupportedTpBC_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpBLTpBR,
                    _hdmi3DSpeakerAllocationDescriptor.TpBL_TpBR_3D.Equals(TpBL_TpBR_3D.SupportedTpBL_TpBR_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpC,
                    _hdmi3DSpeakerAllocationDescriptor.TpC_3D.Equals(TpC_3D.SupportedTpC_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpFC,
                    _hdmi3DSpeakerAllocationDescriptor.TpFC_3D.Equals(TpFC_3D.SupportedTpFC_3D_Support) ? Supported.Yes : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpFLTpFR,
                    _hdmi3DSpeakerAllocationDescriptor.TpFL_TpFR_3D.Equals(TpFL_TpFR_3D.SupportedTpFL_TpFR_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpLSTpRS,
                    _hdmi3DSpeakerAllocationDescriptor.TpLS_TpRS_3D.Equals(TpLS_TpRS_3D.SupportedTpLS_TpRS_3D_Support)
                        ? Supported.Yes
                        : Supported.No
                },
                {
                    SpeakerAllocationChannel3D.TpSiLTpSiR,
                    _hdmi3DSpeakerAllocationDescriptor.TpSiL_TpSiR_3D.Equals(TpSiL_TpSiR_3D.SupportedTpSiL_TpSiR_3D_Support)
                                               ? Supported.Yes
                                               : Supported.No
                }
            };
        }
    }
}
