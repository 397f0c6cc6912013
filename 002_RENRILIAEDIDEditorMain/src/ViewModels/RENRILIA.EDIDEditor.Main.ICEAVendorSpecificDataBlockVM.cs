/*
 * Base for the vendor-specific block view models, which each expose an IEEE registration
 * identifier and report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAVendorSpecificDataBlockVM : IViewModel, IReportRowContent
    {
        string IEEERegistrationIdentifier { get; }
    }
}
