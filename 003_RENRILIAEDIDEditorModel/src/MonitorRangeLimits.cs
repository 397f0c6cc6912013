/*
 * Range limits descriptor: minimum and maximum scan rates per orientation, a maximum pixel clock
 * and secondary GTF support text, beside the common descriptor fields. Both scan rate dictionaries
 * are created empty on first read.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class MonitorRangeLimits : IMonitorRangeLimits
    {
        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        public DescriptorAddress DescriptorAddress { get; set; }

        private IDictionary<Orientation, int> _maximumScanRangeRate;
        public IDictionary<Orientation, int> MaximumScanRangeRate { get { return _maximumScanRangeRate ?? (_maximumScanRangeRate = new Dictionary<Orientation, int>()); } }

        /// <summary>
        /// VideoFormatInterpreter compares this with 170, 300 and 600 to choose the DVI and
        /// DisplayPort variants.
        /// </summary>
        public int MaximumSupportedPixelClock { get; set; }

        private IDictionary<Orientation, int> _minimumScanRangeRate;
        public IDictionary<Orientation, int> MinimumScanRangeRate { get { return _minimumScanRangeRate ?? (_minimumScanRangeRate = new Dictionary<Orientation, int>()); } }

        public string SecondaryGTFSupport { get; set; }
    }
}
