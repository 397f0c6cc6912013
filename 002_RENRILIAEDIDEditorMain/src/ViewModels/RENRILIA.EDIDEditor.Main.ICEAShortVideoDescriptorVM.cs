/*
 * Declares one short video descriptor entry: its integer VIC, plus display strings for resolution,
 * frequency, aspect ratio and the native flag.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAShortVideoDescriptorVM : IViewModel
    {
        int VIC { get; }
        string Resolution { get; }
        string Frequency { get; }
        string AspectRatio { get; }
        string IsNative { get; }
    }
}
