/*
 * A descriptor with scan range text keyed by Orientation and a maximum pixel clock string.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.EDIDEditor.Model;

    public interface IMonitorRangeLimitsVM : IDescriptorVM
    {
        IDictionary<Orientation, string> ScanRange { get; }
        string MaximumPixelClock { get; }
    }
}
