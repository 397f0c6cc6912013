using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.ViewModels;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDManager.II.VMs
{
    /// <summary>
    /// An EDID that holds a timing only (resolution, refresh rates, audio and video format),
    /// such as a timing that several outputs have in common. It stands for no file and no device slot.
    /// </summary>
    public class EDIDVM : ViewModelBase, IEDIDVM
    {
        #region Fields
        private IMenuItem _menu;
        private bool _isSelected;
        private bool _isSupported = true;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDVM"/> class.
        /// </summary>
        /// <param name="horizontalResolution">The horizontal resolution.</param>
        /// <param name="verticalResolution">The vertical resolution.</param>
        /// <param name="refreshRates">The refresh rates.</param>
        /// <param name="audioFormat">The audio format.</param>
        /// <param name="videoFormat">The video format (HDMI for HDTV timings).</param>
        /// <param name="isInterlaced">if set to <c>true</c> the timing is interlaced.</param>
        /// <param name="isHDTV">if set to <c>true</c> the timing is an HDTV timing.</param>
        /// <param name="isYUV420Supported">if set to <c>true</c> the timing supports YUV 4:2:0.</param>
        public EDIDVM(int horizontalResolution, int verticalResolution, IList<double> refreshRates,
            eSummaryAudioFormat audioFormat, eSummaryVideoFormat videoFormat,
            bool isInterlaced, bool isHDTV, bool isYUV420Supported)
        {
            HorizontalResolution = horizontalResolution;
            VerticalResolution = verticalResolution;
            RefreshRates = refreshRates ?? new List<double>();
            IsInterlaced = isInterlaced;
            IsHDTVResolution = isHDTV;
            IsYUV420Supported = isYUV420Supported;

            double[] rates = RefreshRates.ToArray();
            Resolution = isHDTV
                ? EdidManagerGlobal.Formatters.HdtvResolution(horizontalResolution, verticalResolution, isInterlaced, videoFormat, isYUV420Supported)
                : EdidManagerGlobal.Formatters.Resolution(horizontalResolution, verticalResolution);
            RefreshRateToString = EdidManagerGlobal.Formatters.RefreshRate(rates);
            TimingsToString = isHDTV
                ? EdidManagerGlobal.Formatters.HdtvTiming(horizontalResolution, verticalResolution, rates, isInterlaced, videoFormat, isYUV420Supported)
                : EdidManagerGlobal.Formatters.Timing(horizontalResolution, verticalResolution, rates);
            AudioFormatToString = EdidManagerGlobal.Formatters.Audio(audioFormat);
            VideoFormatToString = EdidManagerGlobal.Constants.DefaultHyphen;
        }
        #endregion

        #region IEDIDResolution
        public int HorizontalResolution { get; private set; }
        public int VerticalResolution { get; private set; }
        public string Resolution { get; private set; }
        public bool IsInterlaced { get; private set; }
        public bool IsHDTVResolution { get; private set; }
        public bool IsYUV420Supported { get; private set; }
        #endregion

        #region IEDIDRefreshRates, IEDIDTiming, formats
        public IList<double> RefreshRates { get; private set; }
        public string RefreshRateToString { get; private set; }
        public string TimingsToString { get; private set; }
        public string AudioFormatToString { get; private set; }
        public int AudioFormatRank => 0;
        public string VideoFormatToString { get; private set; }
        public int VideoFormatRank => 0;
        #endregion

        #region IEDIDVM
        public IMenuItem Menu
        {
            get { return _menu; }
            set
            {
                if (_menu != value)
                {
                    _menu = value;
                    RaisePropertyChanged(() => Menu);
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsSupported
        {
            get { return _isSupported; }
            set
            {
                if (_isSupported != value)
                {
                    _isSupported = value;
                    RaisePropertyChanged(() => IsSupported);
                }
            }
        }

        public bool IsLanterex => false;
        public string ManufactureName => string.Empty;
        public string FilePath => string.Empty;
        public bool IsAudioAvailable => false;
        public bool IsExtended => false;
        public bool IsUnreadable => HorizontalResolution == 0 || VerticalResolution == 0;

        public string MakeFileName()
        {
            return EDIDPaths.ValidateEdidFileName($"{Resolution}_{RefreshRates.FirstOrDefault().ToString(CultureInfo.InvariantCulture)}");
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Two timings are equal when they have the same resolution, scan, HDTV and YUV 4:2:0 flags and refresh rates.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as IEDIDVM;
            return other != null &&
                   other.HorizontalResolution == HorizontalResolution &&
                   other.VerticalResolution == VerticalResolution &&
                   other.IsInterlaced == IsInterlaced &&
                   other.IsHDTVResolution == IsHDTVResolution &&
                   other.IsYUV420Supported == IsYUV420Supported &&
                   string.Equals(other.RefreshRateToString, RefreshRateToString);
        }

        public override int GetHashCode()
        {
            return HorizontalResolution ^ (VerticalResolution << 16) ^ IsInterlaced.GetHashCode() ^
                   (RefreshRateToString?.GetHashCode() ?? 0);
        }
        #endregion
    }
}
