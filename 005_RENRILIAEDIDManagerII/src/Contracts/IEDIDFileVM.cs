/*
 * File-level EDID contract. It adds file facts to the shared EDID, resolution, refresh-rate,
 * timing and format views: file name, raw EDID buffer, all timings, pixel clock, blanking, stereo
 * mode and colour bit depth. Equality comes through IEquatable<object>.
 */
using RENRILIA.EDIDManager.II.Enums;
using Lanterex.EDIDLib;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDFileVM : IEDIDVM, IEDIDResolution, IEDIDRefreshRates, IEDIDTiming, IEDIDAudioFormat, IEDIDVideoFormat,
                                   IEquatable<Object>
    {
        bool IsFile { get; }

        bool IsNull { get; }

        bool IsMultiRefreshRate { get; }

        string FileName { get; }

        IEnumerable<IEDIDTiming> AllTimings { get; }

        string DeviceResolution { get; }

        StereoMode StereoMode { get; }

        /// <summary>
        /// Lazy&lt;T&gt; computes the bit depth on the first Value access and keeps it afterwards.
        /// </summary>
        Lazy<ColorBitDepth> ColorBitDepth { get; }

        EDIDVideoFormat VideoFormat { get; }

        EDIDAudioFormat AudioFormat { get; }

        double RefreshRate { get; }

        float PixelClock { get; }

        int HorizontalBlanking { get; }

        int VerticalBlanking { get; }

        byte[] EDIDBuffer { get; }
        
        IEDIDFileVM CopyGetFile(string DestinationPath);
    }
}
