/*
 * Adds 16, 20 and 24 bit sample-size support, as booleans, to the extended short audio descriptor.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAShortAudioDescriptor15Cxt13VM : ICEAShortAudioDescriptor15VM
    {
        bool Is24BitSupported { get; }
        bool Is20BitSupported { get; }
        bool Is16BitSupported { get; }
    }
}
