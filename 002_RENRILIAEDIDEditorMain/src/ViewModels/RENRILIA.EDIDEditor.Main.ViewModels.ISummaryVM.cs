/*
 * Base summary view model shared by the HDMI and DisplayPort summaries. It gives the video format
 * both as text and as a DetailedVideoFormat value, along with identity, resolution, pixel clock
 * and colour strings, and it produces report rows.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ISummaryVM : IViewModel, IReportRowContent
    {
        string VideoFormat { get; }
        DetailedVideoFormat DetailedVideoFormat { get;  }
        string VideoFormatString { get; }
        string ManufacturerAndProductID { get; }
        string ProductName { get; }
        string NativeResolution { get; }
        string MaximumResolution { get; }
        string MaxPixelClock { get; }
        string Colorspace { get; }
        string ColorBitDepth { get; }
    }
}
