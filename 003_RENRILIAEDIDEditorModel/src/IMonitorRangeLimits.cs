/*
 * Range limits descriptor contract: the maximum pixel clock, maximum and minimum scan rates for
 * each orientation, and the secondary GTF support text.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IMonitorRangeLimits : IDescriptor
    {
        #region Properties

        int MaximumSupportedPixelClock { get; set; }
        IDictionary<Orientation, int> MaximumScanRangeRate { get; }
        IDictionary<Orientation, int> MinimumScanRangeRate { get; }
        string SecondaryGTFSupport { get; set; }
        #endregion
    }
}
