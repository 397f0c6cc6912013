/*
 * Models one detailed timing. Most measurements are dictionaries keyed by Orientation, so the
 * horizontal and vertical values of one quantity sit under a single property. Each dictionary is
 * created empty on its first read and has no setter, so callers fill it in place and never get
 * null. PixelClock is read by VideoFormatInterpreter, which compares it with 170 and 300 when no
 * range limits descriptor exists.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class DetailedTimingDescriptor : IDetailedTimingDescriptor
    {
        public DescriptorAddress DescriptorAddress { get; set; }

        public int IsRequired { get; set; }

        public int IsReserved { get; set; }

        private IDictionary<Orientation, int> _activeTime;
        public IDictionary<Orientation, int> ActiveTime { get { return _activeTime ?? (_activeTime = new Dictionary<Orientation, int>()); } }

        private IDictionary<Orientation, int> _blankingTime;
        public IDictionary<Orientation, int> BlankingTime { get { return _blankingTime ?? (_blankingTime = new Dictionary<Orientation, int>()); } }

        private IDictionary<Orientation, int> _border;
        public IDictionary<Orientation, int> Border { get { return _border ?? (_border = new Dictionary<Orientation, int>()); } }

        private IDictionary<Orientation, double> _frequency;
        /// <summary>
        /// Holds doubles, unlike the integer timing dictionaries, so fractional rates are kept.
        /// </summary>
        public IDictionary<Orientation, double> Frequency { get { return _frequency ?? (_frequency = new Dictionary<Orientation, double>()); } }

        private IDictionary<Orientation, int> _imageSize;
        public IDictionary<Orientation, int> ImageSize { get { return _imageSize ?? (_imageSize = new Dictionary<Orientation, int>()); } }

        public double PixelClock { get; set; }

        private IDictionary<Orientation, Polarity> _polarity;
        public IDictionary<Orientation, Polarity> Polarity { get { return _polarity ?? (_polarity = new Dictionary<Orientation, Polarity>()); } }

        public string RefreshMode { get; set; }

        private IDictionary<Orientation, int> _syncOffset;
        public IDictionary<Orientation, int> SyncOffset { get { return _syncOffset ?? (_syncOffset = new Dictionary<Orientation, int>()); } }

        private IDictionary<Orientation, int> _syncPulseWidth;
        public IDictionary<Orientation, int> SyncPulseWidth { get { return _syncPulseWidth ?? (_syncPulseWidth = new Dictionary<Orientation, int>()); } }

        /// <summary>
        /// Separate from the RefreshMode text; this class does not derive either one from the
        /// other.
        /// </summary>
        public bool IsInterlaced { get; set; }

        public StereoMode StereoMode { get; set; }
    }
}
