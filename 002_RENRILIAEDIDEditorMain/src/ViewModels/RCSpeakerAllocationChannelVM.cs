/*
 * Names the channels used as keys of the room configuration dictionary; no member has an explicit
 * value, so they number from zero in declaration order, and reordering them changes those numbers.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public enum RCSpeakerAllocationChannelVM
    {
        FLFR,
        LFE1,
        FC,
        BLBR,
        BC,
        FLCFRC,
        RLCRRC,
        FLWFRW,
        TpFLTpFR,
        TpC,
        TpFC,
        LSRS,
        LFE2,
        TpBC,
        SiLSiR,
        TpSiLTpSiR,
        TpBLTpBR,
        BtFC,
        BtFLBtFR,
        TpLSTpRS
    }
}
