/*
 * Adds three support flags, each a display string, to the extended short audio descriptor.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt10VM : ICEAShortAudioDescriptor15VM
    {
        string IsSupportedDisplay1024Samples { get; }
        string IsSupportedDisplay960Samples { get; }
        string IsSupportedDisplayMPS { get; }
    }
}
