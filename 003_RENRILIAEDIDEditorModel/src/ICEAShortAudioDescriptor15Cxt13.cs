/*
 * Extension variant with plain bool flags for 24-, 20- and 16-bit sample support.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor15Cxt13 : ICEAShortAudioDescriptor15
    {
        bool Is24BitSupported { get; set; }
        bool Is20BitSupported { get; set; }
        bool Is16BitSupported { get; set; }
    }
}
