/*
 * A vendor-specific data block view model for audio that adds a raw payload string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAVendorSpecificAudioDataBlockVM : ICEAVendorSpecificDataBlockVM
    {
        string Payload { get; }
    }
}
