/*
 * Adds a support flag and an optional-hash flag to the base short audio descriptor, each exposed
 * both as text and as a boolean.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor12VM : ICEAShortAudioDescriptorVM
    {
        string DolbyAtmos_Supported { get; }
        string EMDFHashCalculation_Optional { get; }
        bool IsDolbyAtmosSupported { get;  }
        bool IsEMDFHashCalculationOptional { get; }
    }
}
