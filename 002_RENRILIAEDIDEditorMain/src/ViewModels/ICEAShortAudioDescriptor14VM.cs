/*
 * Adds reserved bits and a profile value, both as strings, to the base short audio descriptor.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor14VM : ICEAShortAudioDescriptorVM
    {
        string Reserved { get; }
        string Profile { get; }
    }
}
