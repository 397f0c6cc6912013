using System.Collections.Generic;
using Lanterex.EDIDLib;
using RENRILIA.EDIDManager.II.Classes;
using RENRILIA.EDIDManager.II.Contracts;

namespace RENRILIA.EDIDManager.II.VMs.EDID_File.EDID_Library_Helpers
{
    /// <summary>
    /// The timing of each CTA-861 video identification code (VIC), indexed by the code itself.
    /// Reserved codes (and index 0) hold an empty 0x0 timing.
    /// </summary>
    public class CEAVideoDataConverter
    {
        /// <summary>The highest video identification code defined.</summary>
        private const int LastVideoIdCode = 219;

        public CEAVideoDataConverter()
        {
            var collection = new List<IEDIDTiming>();
            for (int videoIdCode = 0; videoIdCode <= LastVideoIdCode; videoIdCode++)
            {
                ISummaryTimings timings = VideoCodes.Timings(videoIdCode);
                bool isDefined = timings.HorizontalResolution > 0;
                collection.Add(new EDIDTiming(
                    new EDIDResolution(timings.HorizontalResolution, timings.VerticalResolution, timings.IsInterlaced, isDefined, false),
                    new EDIDRefreshRate(new List<double> { timings.VerticalFrequency })));
            }
            VideoDataCollection = collection;
        }

        /// <summary>The timings, one for each code from 0 to 219.</summary>
        public IList<IEDIDTiming> VideoDataCollection { get; }
    }
}
