/*
 * Adds two support flags to the base short audio descriptor, each given both as display text and
 * as a boolean.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor11VM : ICEAShortAudioDescriptorVM
    {
        string DTS_HD_Master_Audio { get; }
        string DTS_X { get; }
        bool IsMasterAudioSupported { get; }
        bool IsDTSXSupported { get; }
    }
}
