/*
 * Declares a report-producing view model that shows a VESA DTC block only as a payload string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAVesaDTCDataBlockVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
