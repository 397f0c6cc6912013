/*
 * Plain settable record of a room configuration block: a speaker count, fields typed SLD, Speaker
 * and Display, room extents and display position as ints, and one typed field per speaker channel
 * group. No method links these values, so keeping them consistent is up to the code that fills the
 * record.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class RoomConfigurationDataBlock : CEADataBlock, IRoomConfigurationDataBlock
    {
        public int SpeakerCount { get; set; }
        public SLD SLD { get; set; }
        public Speaker Speaker { get; set; }
        public Display Display { get; set; }
        /// <summary>
        /// Xmax, Ymax, Zmax and the Display coordinates are plain ints with no range check here.
        /// </summary>
        public int Xmax { get; set; }
        public int Ymax { get; set; }
        public int Zmax { get; set; }
        public int DisplayX { get; set; }
        public int DisplayY { get; set; }
        public int DisplayZ { get; set; }
        public FL_FR FL_FR { get; set; }
        public LFE1 LFE1 { get; set; }
        public FC FC { get; set; }
        public BL_BR BL_BR { get; set; }
        public BC BC { get; set; }
        public FLC_FRC FLC_FRC { get; set; }
        public RLC_RRC RLC_RRC { get; set; }
        public FLW_FRW FLW_FRW { get; set; }
        public TpFL_TpFR TpFL_TpFR { get; set; }
        public TpC TpC { get; set; }
        public TpFC TpFC { get; set; }
        public LS_RS LS_RS { get; set; }
        public LFE2 LFE2 { get; set; }
        public TpBC TpBC { get; set; }
        public SiL_SiR SiL_SiR { get; set; }
        public TpSiL_TpSiR TpSiL_TpSiR { get; set; }
        public TpBL_TpBR TpBL_TpBR { get; set; }
        public BtFC BtFC { get; set; }
        public BtFL_BtFR BtFL_BtFR { get; set; }
        public TpLS_TpRS TpLS_TpRS { get; set; }
    }
}
