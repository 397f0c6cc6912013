/*
 * Adds no members to ICEAShortAudioDescriptor15; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor15Cxt12 : ICEAShortAudioDescriptor15
    {
    }
}
