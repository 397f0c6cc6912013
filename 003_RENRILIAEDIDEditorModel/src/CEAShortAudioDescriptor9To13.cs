/*
 * Adds one format-dependent integer to the base descriptor, a plain auto-property that this class
 * does not fill from the library descriptor.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptor9To13 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor9To13
    {
        public CEAShortAudioDescriptor9To13(Lanterex.EDIDLib.ICEAShortAudioDescriptor913 sad):base(sad)
        {
        }
        public int AudioFormatCodeDependentValue
        {
            get;
            set;
        }
    }
}
