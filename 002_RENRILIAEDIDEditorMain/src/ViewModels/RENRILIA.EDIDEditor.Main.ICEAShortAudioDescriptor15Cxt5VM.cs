/*
 * Adds two sample-count support strings to the extended short audio descriptor.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt5VM : ICEAShortAudioDescriptor15VM
    {
        string IsSupportedDisplay1024Samples { get; }
        string IsSupportedDisplay960Samples { get; }
    }
}
