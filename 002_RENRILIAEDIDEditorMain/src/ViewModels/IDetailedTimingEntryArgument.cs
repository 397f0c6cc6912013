/*
 * Bundles what one detailed timing entry is given: its descriptor, one-based index and location, a
 * preset collection, the video format, and two parameterless callbacks for removal and addition
 * supplied by the caller.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using System.Collections.ObjectModel;

    using RENRILIA.EDIDEditor.Model;

    public interface IDetailedTimingEntryArgument
    {
        IDetailedTimingDescriptor DetailedTimingDescriptor { get; }

        Int32 OneBaseIndex { get; }

        DTDLocation DTDLocation { get; }

        ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets { get; }

        Action RemoveDetailedTiming { get; }

        Action AddDetailedTiming { get; }

        DetailedVideoFormat VideoFormat { get; }
    }
}
