/*
 * Contract for a speaker allocation data block: it answers support for each
 * SpeakerAllocationChannel and sets all channel flags at once.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEASpeakerAllocationDataBlock : ICEADataBlock
    {
        bool IsChannelSupported(SpeakerAllocationChannel speakerAllocationChannel);

        /// <summary>
        /// Takes all eleven channel flags in one call; since every parameter is a bool, callers
        /// must pass them in exactly this positional order.
        /// </summary>
        void SetChannelFlags(bool isFcSupported, bool isFchSupported, bool isFlcFrcSupported, bool isFlFrSupported,
            bool isFlhFrhSupported, bool isFlwFrwSupported, bool isLfeSupported, bool isRcSupported,
            bool isRlcRrcSupported, bool isRlRrSupported, bool isTcSupported);
    }
}
