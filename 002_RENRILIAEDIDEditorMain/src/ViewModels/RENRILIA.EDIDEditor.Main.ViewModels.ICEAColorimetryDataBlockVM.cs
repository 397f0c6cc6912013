/*
 * Declares the colorimetry data block view model: one display string for each colorimetry flag,
 * covering the xvYCC, sYCC, YCC, RGB and BT.2020 variants, plus a metadata string, with report
 * rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{    
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAColorimetryDataBlockVM : IViewModel, IReportRowContent
    {
        string XVYCC601 { get; }
        string XVYCC709 { get; }
        string SYCC601 { get; }
        string AdobeYCC601 { get; }
        string AdobeRGB { get; }
        string BT2020RGB { get; }
        string BT2020YCC { get; }
        string BT2020cYCC { get; }
        string Metadata { get; }
    }
}
