/*
 * Bundles everything one detailed-timing entry needs into a single read-only object. It carries
 * the descriptor being shown, which is null for the blank entry, and its one-based position. It
 * also records whether the descriptor lives in the VESA base block or the CEA extension, and holds
 * the shared preset list and the video format. Two callbacks let the entry ask the owning tab to
 * add or remove a timing.
 */
using System.Collections.ObjectModel;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class DetailedTimingEntryArgument : IDetailedTimingEntryArgument
    {
        private readonly IDetailedTimingDescriptor _detailedTimingDescriptor;
        /// <summary>
        /// One-based display number; VESA timings are numbered first, so CEA numbering continues
        /// after them.
        /// </summary>
        private readonly int _oneBaseIndex;
        private readonly DTDLocation _dtdLocation;
        /// <summary>
        /// The tab hands the same collection instance to every entry, so all entries share one
        /// preset list.
        /// </summary>
        private readonly ObservableCollection<IDetailedTimingPreset> _detailedTimingPresets;
        /// <summary>
        /// Supplied by the tab: invoking it changes the EDID content and rebuilds or extends the
        /// tab's entry list, without changing this object.
        /// </summary>
        private readonly System.Action  _removeDetailedTiming;
        private readonly System.Action _addDetailedTiming;
        private readonly DetailedVideoFormat _videoFormat;

        public DetailedTimingEntryArgument(IDetailedTimingDescriptor detailedTimingDescriptor,
            int oneBaseIndex,
            DTDLocation dtdLocation,
            ObservableCollection<IDetailedTimingPreset> detailedTimingPresets,
            System.Action removeDetailedTiming,
            System.Action addDetailedTiming, 
            DetailedVideoFormat videoFormat)
        {
            _detailedTimingDescriptor = detailedTimingDescriptor;
            _oneBaseIndex = oneBaseIndex;
            _dtdLocation = dtdLocation;
            _detailedTimingPresets = detailedTimingPresets;
            _removeDetailedTiming = removeDetailedTiming;
            _addDetailedTiming = addDetailedTiming;
            _videoFormat = videoFormat;
        }

        public IDetailedTimingDescriptor DetailedTimingDescriptor
        {
            get { return _detailedTimingDescriptor; }
        }

        public ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets
        {
            get { return _detailedTimingPresets; }
        }

        public DTDLocation DTDLocation
        {
            get { return _dtdLocation; }
        }

        public int OneBaseIndex
        {
            get { return _oneBaseIndex; }
        }

        public System.Action RemoveDetailedTiming
        {
            get { return _removeDetailedTiming; }
        }

        public System.Action AddDetailedTiming
        {
            get { return _addDetailedTiming; }
        }

        public DetailedVideoFormat VideoFormat
        {
            get { return _videoFormat; }
        }
    }
}
