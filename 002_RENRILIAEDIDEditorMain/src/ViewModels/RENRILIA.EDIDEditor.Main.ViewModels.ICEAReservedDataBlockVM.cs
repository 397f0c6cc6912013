/*
 * Exposes a reserved data block only as its payload string, with report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAReservedDataBlockVM : IViewModel, IReportRowContent
    {
        string Payload { get; }
    }
}
