/*
 * Adds a maximum bitrate, held as an integer rather than as text, to the short audio descriptor.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor2To8VM : ICEAShortAudioDescriptorVM
    {
        int MaximumBitrate { get; }
    }
}
