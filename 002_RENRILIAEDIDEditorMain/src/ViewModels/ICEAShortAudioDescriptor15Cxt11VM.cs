/*
 * Adds no members to ICEAShortAudioDescriptor15VM; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt11VM : ICEAShortAudioDescriptor15VM
    {
    }
}
