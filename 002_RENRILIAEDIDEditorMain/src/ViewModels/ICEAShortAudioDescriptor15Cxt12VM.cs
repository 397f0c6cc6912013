/*
 * Adds no members to ICEAShortAudioDescriptor15VM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt12VM : ICEAShortAudioDescriptor15VM
    {
    }
}
