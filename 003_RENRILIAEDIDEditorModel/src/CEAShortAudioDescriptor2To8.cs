/*
 * Adds a settable maximum-bitrate integer to the base descriptor, and the library descriptor is
 * only passed on to the base constructor.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptor2To8 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor2To8
    {
        public CEAShortAudioDescriptor2To8(Lanterex.EDIDLib.ICEAShortAudioDescriptor28 sad):base(sad)
        {
        }
        public int MaximumBitrate {
            get;
            set;
        }
    }
}
