/*
 * Contract for a detailed timing descriptor: the pixel clock and refresh mode; image size, active,
 * blanking, sync offset, sync pulse width, border, frequency and polarity for each orientation;
 * and interlace and stereo settings.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IDetailedTimingDescriptor : IDescriptor
    {
        #region Properties

        double PixelClock { get; set; }
        IDictionary<Orientation, int> ImageSize { get; }
        string RefreshMode { get; set; }
        /// <summary>
        /// These dictionaries are get-only, so callers fill them by Orientation key (Horizontal,
        /// Vertical) instead of replacing them.
        /// </summary>
        IDictionary<Orientation, int> ActiveTime { get; }
        IDictionary<Orientation, int> BlankingTime { get; }
        IDictionary<Orientation, int> SyncOffset { get; }
        IDictionary<Orientation, int> SyncPulseWidth { get; }
        IDictionary<Orientation, int> Border { get; }
        IDictionary<Orientation, double> Frequency { get; }
        IDictionary<Orientation, Polarity> Polarity { get; }

        bool IsInterlaced { get; set; }
        StereoMode StereoMode { get; set; }

        #endregion
    }
}
