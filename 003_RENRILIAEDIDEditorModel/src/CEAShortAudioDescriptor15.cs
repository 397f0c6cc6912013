/*
 * Adds an integer format-code extension to the base audio descriptor, and the
 * CEAShortAudioDescriptor15Cxt subclasses build on it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class CEAShortAudioDescriptor15 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor15
    {
        public CEAShortAudioDescriptor15(Lanterex.EDIDLib.ICEAShortAudioDescriptor15 sad) : base(sad)
        {
        }
        public int AudioFormatCodeExtension
        {
            get;
            set;
        }
    }
}
