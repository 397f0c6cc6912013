/*
 * Adds two support flags to the base short audio descriptor, and exposes each one both as display
 * text and as a boolean.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor10VM : ICEAShortAudioDescriptorVM
    {
        string DolbyAtmos_Supported { get; }
        string ACMOD28_Supported { get; }
        bool IsDolbyAtmosSupported { get; }
        bool IsACMOD28Supported { get; }
    }
}
