/*
 * Exposes the fields of a video capability data block as display strings, so a report row can show
 * the quantization ranges and the scan behaviors.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;
    
    public interface ICEAVideoCapabilityDataBlockVM : IViewModel, IReportRowContent
    {
        string YCCQuantizationRange { get; }

        string RGBQuantizationRange { get; }

        string PTScanBehavior { get; }

        string ITScanBehavior { get; }

        string CEScanBehavior { get; }
    }
}
