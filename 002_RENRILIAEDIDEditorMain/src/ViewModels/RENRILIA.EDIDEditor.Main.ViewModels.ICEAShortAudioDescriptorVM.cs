/*
 * Base contract shared by the short audio descriptor view models: format, maximum channels,
 * frequencies and format-specific data, all as strings.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAShortAudioDescriptorVM : IViewModel
    {
        string AudioFormat { get; }
        string MaximumChannels { get; }
        string SupportedFrequencies { get; }
        string AudioFormatSpecificData { get; }
    }
}
