/*
 * Records which LPCM sample sizes are supported as three independent bool flags for 16, 20 and 24
 * bit, so any combination, including none, can be set.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptorLPCM : CEAShortAudioDescriptor, ICEAShortAudioDescriptorLPCM
    {
        public CEAShortAudioDescriptorLPCM(Lanterex.EDIDLib.ICEAShortAudioDescriptorLPCM sad):base(sad)
        {
        }
        public bool Is16BitSupported
        {
            get;
            set;
        }

        public bool Is20BitSupported
        {
            get;
            set;
        }

        public bool Is24BitSupported
        {
            get;
            set;
        }
    }
}
