/*
 * Extension variant exposing 1024-sample, 960-sample and MPS support flags as read-only, unlike
 * the Cxt8 variant, which has setters.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor15Cxt10 : ICEAShortAudioDescriptor15
    {
        Supported Is1024SamplesSupported { get; }
        Supported Is960SamplesSupported { get; }
        Supported IsMPSSupported { get; }
    }
}
