/*
 * Extension variant with settable 1024-sample and 960-sample support flags.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAShortAudioDescriptor15Cxt4 : ICEAShortAudioDescriptor15
    {
        Supported Is1024SamplesSupported { get; set; }
        Supported Is960SamplesSupported { get; set; }
    }
}
