/*
 * Holds the extra fields of one short audio descriptor variant: a format-dependent integer and two
 * Supported flags, while the constructor only forwards the library descriptor to the base class.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptor10 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor10
    {
        public CEAShortAudioDescriptor10(Lanterex.EDIDLib.ICEAShortAudioDescriptor10 sad):base(sad)
        {
        }
        public int AudioFormatCodeDependentValue {
            get;
            set;
        }
        public Supported DolbyAtmos_Supported {
            get;
            set;
        }

        public Supported ACMOD28_Supported
        {
            get;
            set;
        }
    }
}
