/*
 * Read-only room configuration data block contract: the speaker count, SLD and Speaker values, a
 * display flag, the room's maximum dimensions, the display position, and one presence enum per
 * speaker pair or position.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IRoomConfigurationDataBlock : ICEADataBlock
    {
        #region Properties

        int SpeakerCount { get; }
        SLD SLD { get; }
        Speaker Speaker { get; }
        Display Display { get; }
        /// <summary>
        /// Xmax, Ymax, Zmax and DisplayX, DisplayY, DisplayZ are plain integers with no units or
        /// range fixed by this contract.
        /// </summary>
        int Xmax { get; }
        int Ymax { get; }
        int Zmax { get; }
        int DisplayX { get; }
        int DisplayY { get; }
        int DisplayZ { get; }

        /// <summary>
        /// Each speaker member has its own enum type; for those in Enums.cs (FL_FR, FC, BL_BR, BC,
        /// FLC_FRC, FLW_FRW, BtFC, BtFL_BtFR), Yes equals the bit it occupies.
        /// </summary>
        FL_FR FL_FR { get; }
        LFE1 LFE1 { get; }
        FC FC { get; }
        BL_BR BL_BR { get; }
        BC BC { get; }
        FLC_FRC FLC_FRC { get; }
        RLC_RRC RLC_RRC { get; }
        FLW_FRW FLW_FRW { get; }
        TpFL_TpFR TpFL_TpFR { get; }
        TpC TpC { get; }
        TpFC TpFC { get; }
        LS_RS LS_RS { get; }
        LFE2 LFE2 { get; }
        TpBC TpBC { get; }
        SiL_SiR SiL_SiR { get; }
        TpSiL_TpSiR TpSiL_TpSiR { get; }
        TpBL_TpBR TpBL_TpBR { get; }
        BtFC BtFC { get; }
        BtFL_BtFR BtFL_BtFR { get; }
        TpLS_TpRS TpLS_TpRS { get; }

        #endregion
    }
}
