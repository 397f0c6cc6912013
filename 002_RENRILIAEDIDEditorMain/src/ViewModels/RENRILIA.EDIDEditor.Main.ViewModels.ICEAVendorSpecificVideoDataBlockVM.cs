/*
 * A vendor-specific data block view model for video that adds a raw payload string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAVendorSpecificVideoDataBlockVM : ICEAVendorSpecificDataBlockVM
    {
        string Payload { get; }
    }
}
