/*
 * Adds two sample-count support strings to the extended short audio descriptor.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt6VM : ICEAShortAudioDescriptor15VM
    {
        string IsSupportedDisplay1024Samples { get; }
        string IsSupported960Samples { get; }
    }
}
