/*
 * Exposes a VESA display device data block as a payload string, with report-row generation.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAVesaDeviceDisplayDataBlockVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
