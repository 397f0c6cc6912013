/*
 * Adds a single format-dependent value, as a string, to the base short audio descriptor.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor9To13VM : ICEAShortAudioDescriptorVM
    {
        string AudioFormatCodeDependentValue { get; }
    }
}
