/*
 * Wraps a library speaker allocation block and exposes its eleven channel fields as bools. The
 * wrapped object is kept by reference, so IsChannelSupported reads its current values and
 * SetChannelFlags writes straight into it, and any other holder of the same library object sees
 * those changes. There is no setter for a single channel, so changing one channel means reading
 * the others with IsChannelSupported and passing them all back.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEASpeakerAllocationDataBlock : CEADataBlock, ICEASpeakerAllocationDataBlock
    {
        /// <summary>
        /// Both methods read or write through this field, so it must be set for either of them to
        /// work.
        /// </summary>
        private readonly Lanterex.EDIDLib.ICEASpeakerAllocationDataBlock _speakerAllocationDataBlock;
        public CEASpeakerAllocationDataBlock(Lanterex.EDIDLib.ICEASpeakerAllocationDataBlock speakerAllocationDataBlock)
        {
            _speakerAllocationDataBlock = speakerAllocationDataBlock;
        }

        /// <summary>
        /// Maps a model channel to its library field and returns true only when that field equals
        /// Supported, so NotSupported or any other stored value gives false.
        /// </summary>
        public bool IsChannelSupported(SpeakerAllocationChannel speakerAllocationChannel)
        {
            switch (speakerAllocationChannel)
            {
                case SpeakerAllocationChannel.FC:
                    return _speakerAllocationDataBlock.FC_Channel.Equals(Lanterex.EDIDLib.FC_Channel.Supported);
                case SpeakerAllocationChannel.FCH:
                    return _speakerAllocationDataBlock.FCH_Channel.Equals(Lanterex.EDIDLib.FCH_Channel.Supported);
                case SpeakerAllocationChannel.FLCFRC:
                    return _speakerAllocationDataBlock.FLC_FRC_Channel.Equals(Lanterex.EDIDLib.FLC_FRC_Channel.Supported);
                case SpeakerAllocationChannel.FLFR:
                    return _speakerAllocationDataBlock.FL_FR_Channel.Equals(Lanterex.EDIDLib.FL_FR_Channel.Supported);
                case SpeakerAllocationChannel.FLHFRH:
                    return _speakerAllocationDataBlock.FLH_FRH_Channel.Equals(Lanterex.EDIDLib.FLH_FRH_Channel.Supported);
                case SpeakerAllocationChannel.FLWFRW:
                    return _speakerAllocationDataBlock.FLW_FRW_Channel.Equals(Lanterex.EDIDLib.FLW_FRW_Channel.Supported);
                case SpeakerAllocationChannel.LFE:
                    return _speakerAllocationDataBlock.LFE_Channel.Equals(Lanterex.EDIDLib.LFE_Channel.Supported);
                case SpeakerAllocationChannel.RC:
                    return _speakerAllocationDataBlock.RC_Channel.Equals(Lanterex.EDIDLib.RC_Channel.Supported);
                case SpeakerAllocationChannel.RLCRRC:
                    return _speakerAllocationDataBlock.RLC_RRC_Channel.Equals(Lanterex.EDIDLib.RLC_RRC_Channel.Supported);
                case SpeakerAllocationChannel.RLRR:
                    return _speakerAllocationDataBlock.RL_RR_Channel.Equals(Lanterex.EDIDLib.RL_RR_Channel.Supported);
                case SpeakerAllocationChannel.TC:
                    return _speakerAllocationDataBlock.TC_Channel.Equals(Lanterex.EDIDLib.TC_Channel.Supported);
                // An enum value with no matching case, such as a cast integer, is reported as
                // unsupported instead of throwing.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Overwrites all eleven channels in one call, in the same order as the switch above: FC,
        /// FCH, FLC/FRC, FL/FR, FLH/FRH, FLW/FRW, LFE, RC, RLC/RRC, RL/RR, TC. Every parameter is a
        /// bool, so swapping two still compiles but sets the wrong speakers. For example, passing
        /// true only as the fourth argument leaves just FL/FR Supported and marks the other ten
        /// NotSupported.
        /// </summary>
        public void SetChannelFlags(bool isFcSupported, bool isFchSupported, bool isFlcFrcSupported, bool isFlFrSupported, bool isFlhFrhSupported, bool isFlwFrwSupported, bool isLfeSupported, bool isRcSupported, bool isRlcRrcSupported, bool isRlRrSupported, bool isTcSupported)
        {
            _speakerAllocationDataBlock.FC_Channel = isFcSupported ? Lanterex.EDIDLib.FC_Channel.Supported : Lanterex.EDIDLib.FC_Channel.NotSupported;
            _speakerAllocationDataBlock.FCH_Channel = isFchSupported ? Lanterex.EDIDLib.FCH_Channel.Supported : Lanterex.EDIDLib.FCH_Channel.NotSupported;
            _speakerAllocationDataBlock.FLC_FRC_Channel = isFlcFrcSupported ? Lanterex.EDIDLib.FLC_FRC_Channel.Supported : Lanterex.EDIDLib.FLC_FRC_Channel.NotSupported;
            _speakerAllocationDataBlock.FL_FR_Channel = isFlFrSupported ? Lanterex.EDIDLib.FL_FR_Channel.Supported : Lanterex.EDIDLib.FL_FR_Channel.NotSupported;
            _speakerAllocationDataBlock.FLH_FRH_Channel = isFlhFrhSupported ? Lanterex.EDIDLib.FLH_FRH_Channel.Supported : Lanterex.EDIDLib.FLH_FRH_Channel.NotSupported;
            _speakerAllocationDataBlock.FLW_FRW_Channel = isFlwFrwSupported ? Lanterex.EDIDLib.FLW_FRW_Channel.Supported : Lanterex.EDIDLib.FLW_FRW_Channel.NotSupported;
            _speakerAllocationDataBlock.LFE_Channel = isLfeSupported ? Lanterex.EDIDLib.LFE_Channel.Supported : Lanterex.EDIDLib.LFE_Channel.NotSupported;
            _speakerAllocationDataBlock.RC_Channel = isRcSupported ? Lanterex.EDIDLib.RC_Channel.Supported : Lanterex.EDIDLib.RC_Channel.NotSupported;
            _speakerAllocationDataBlock.RLC_RRC_Channel = isRlcRrcSupported ? Lanterex.EDIDLib.RLC_RRC_Channel.Supported : Lanterex.EDIDLib.RLC_RRC_Channel.NotSupported;
            _speakerAllocationDataBlock.RL_RR_Channel = isRlRrSupported ? Lanterex.EDIDLib.RL_RR_Channel.Supported : Lanterex.EDIDLib.RL_RR_Channel.NotSupported;
            _speakerAllocationDataBlock.TC_Channel = isTcSupported ? Lanterex.EDIDLib.TC_Channel.Supported : Lanterex.EDIDLib.TC_Channel.NotSupported;
        }
    }
}
