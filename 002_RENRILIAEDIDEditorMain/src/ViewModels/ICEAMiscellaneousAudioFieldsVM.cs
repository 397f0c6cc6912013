/*
 * Declares a report-producing view model that exposes miscellaneous audio fields only as a raw
 * payload string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAMiscellaneousAudioFieldsVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
