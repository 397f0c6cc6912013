/*
 * Exposes a video timing block extension as a payload string, with report-row generation.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEAVesaVideoTimingBlockExtensionVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
