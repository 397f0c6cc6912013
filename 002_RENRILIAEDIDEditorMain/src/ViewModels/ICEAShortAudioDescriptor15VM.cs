/*
 * Base contract for the extended short audio descriptors, adding the format code extension string
 * that every Cxt-suffixed interface inherits.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15VM : ICEAShortAudioDescriptorVM
    {
        string AudioFormatCodeExtension { get; }
    }
}
