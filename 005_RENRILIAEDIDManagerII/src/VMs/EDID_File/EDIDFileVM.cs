/*
 * Wraps one parsed EDID (`IEDID`) as a read-only view model whose values are all computed once,
 * when the object is built. The constructor stores the EDID and runs `Init`, which calls a fixed
 * chain of setters. Each setter reads part of the EDID block tree or its summary and fills a
 * private field or a base-class property. The getters only return those cached values. The order
 * of calls matters: later setters read values that earlier ones produced, and a few steps run
 * twice so that they can see updated native timing data. Most setters catch their own exceptions,
 * log them or pass them to `HandlePropertyException`, and fall back to 0, false, an empty list or
 * " - ". Equality compares the raw EDID bytes and treats extra trailing zero bytes as equal.
 */
namespace RENRILIA.EDIDManager.II.VMs.EDID_File
{
    #region Using Directives

    using Enums;
    using Lanterex.CDA.Attributes;
    using Lanterex.EDIDLib;
    using RENRILIA.EDIDManager.II.Classes;
    using RENRILIA.EDIDManager.II.Comparer;
    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.EDIDManager.II.VMs.EDID_File.EDID_Library_Helpers;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Logging;
    using Lanterex.Windows.Resources.Properties;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #endregion


    /// <summary>
    /// EDID File VM Class.
    /// </summary>
    public class EDIDFileVM : BaseEDIDFileVM
    {
        /// <summary>
        /// The parsed EDID that every setter reads. It is assigned once in the constructor and set
        /// to null by `CleanUp`, after which the setters can no longer produce data.
        /// </summary>
        private IEDID _deviceEDID;
        /// <summary>
        /// `GetHDMIColorBitDepthValues` compares these three strings against the last entry of an
        /// HDMI vendor-specific block's colour depth list.
        /// </summary>
        private const string bit8 = "8";
        private const string bit10 = "10";
        private const string bit12 = "12";
        /// <summary>
        /// Extension block count from `CountExtensionBlocks`. It falls back to 0 when the EDID is
        /// absent or reading it fails.
        /// </summary>
        private int _mExtensionBlockCount;
        private string _mFilePath = string.Empty;
        /// <summary>
        /// These display strings start empty. Their setters replace them with formatted text, or
        /// with " - " when the EDID summary has no timings.
        /// </summary>
        private string _mVideoFormatToString = string.Empty;
        private string _mAudioFormatToString = string.Empty;
        private string _mRefreshRateToString = string.Empty;
        private string _mDeviceResolution = string.Empty;
        private string _mResolution = string.Empty;
        private string _mResolutionVideoString = string.Empty;
        private string _mTimingsToString = string.Empty;
        /// <summary>
        /// Backing field for `CustomLabel`, the only value that callers can change after
        /// construction.
        /// </summary>
        private string _CustomLabel;
        private bool _mIsUnreadable;
        private EDIDSource _mSource;
        private EDIDVideoFormat _mVideoFormat;
        private EDIDAudioFormat _mAudioFormat;
        /// <summary>
        /// Starts as the native vertical frequency. `SetTimingsForYuv420Support` can later replace
        /// it with the rate of a YCbCr 4:2:0 timing.
        /// </summary>
        private double _mRefreshRate;
        /// <summary>
        /// The native width, height and frequency are filled either by `SetHDMI_2_1_Data` (HDMI 2.1
        /// only) or from the summary timings in `SetEDIDDeviceResolution`. They then feed the
        /// public resolution and refresh rate.
        /// </summary>
        private int _nativeHorizontalResolution;
        private int _nativeVerticalResolution;
        private double _nativeVerticalFrequency;
        /// <summary>
        /// Only `SetEdidisHdtvResolution` sets this, and only ever to true, so a second call can
        /// switch it on but never off.
        /// </summary>
        private bool _mIsHDTVResolution;
        private int _mHorizontalResolution;
        private int _mVerticalResolution;

        /// <summary>
        /// Each timing list is filled by its own setter, which first assigns a new list. Until
        /// `Init` reaches that setter the field is null, except for the standard timings list,
        /// which starts empty.
        /// </summary>
        private List<IEDIDTiming> _mEstablishedTimings;
        private List<IEDIDTiming> _mStandardTimings = new List<IEDIDTiming>();
        private List<IEDIDTiming> _mDetailDescriptorTimings;
        private List<IEDIDTiming> _mMontiorDescriptorTimings;
        private bool _IsExtended;
        private List<IEDIDTiming> _mExtensionVideoDataBlockTimings;
        private List<IEDIDTiming> _mExtensionDetailDescriptorTimings;
        private List<IEDIDTiming> _mExtensionMonitorDescriptorTimings;
        /// <summary>
        /// Merged and de-duplicated list of all timings, built near the end of `Init` by
        /// `GetAllTimings`.
        /// </summary>
        private List<IEDIDTiming> _AllTimings;
        /// <summary>
        /// Highest channel counts of the first LPCM descriptor and of the first code 2-8 descriptor
        /// in the first CEA block's first audio data block. Each is 0 when that descriptor is
        /// absent.
        /// </summary>
        private int _mDesciptorOneAudioMaxChannel;
        private int _mDesciptorTwoAudioMaxChannel;
        /// <summary>
        /// Number of short audio descriptors in the first CEA block, counted by
        /// `SetTotatDescriptors`.
        /// </summary>
        private int _mTotatDescriptors;
        private bool _mIsInterlaced;
        private string _mManufactureName = string.Empty;
        /// <summary>
        /// Length of the EDID binary buffer and the buffer itself, used by the byte comparison in
        /// `IsEqual`.
        /// </summary>
        private int _mEDIDBufferSize;
        private byte[] _mEDIDBuffer;

        public override int ExtensionBlockCount
        {
            get { return _mExtensionBlockCount; }
        }
        /// <summary>
        /// Lazy value whose factory, `SetVideoBitDepth`, runs on first access rather than in
        /// `Init`. That access may build `ContentDTO` if it does not exist yet.
        /// </summary>
        public override Lazy<ColorBitDepth> ColorBitDepth { get; protected set; }
        /// <summary>
        /// True only when the interpreted video format is VGA. Every other format, including NA,
        /// yields false.
        /// </summary>
        public override bool IsAnalog 
        {
            get
            {
                if (VideoFormat == EDIDVideoFormat.VGA)
                    return true;
                else
                    return false;
            }
        }
        public override string FilePath
        {
            get  { return _mFilePath; }
        }
        /// <summary>
        /// File name with no directory or extension. `FilePath` falls back to an empty string, so a
        /// missing path gives an empty name here.
        /// </summary>
        public override string FileName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(FilePath);
            }
        }
        /// <summary>
        /// Raises the change notification only when the new label differs, so assigning the same
        /// label again triggers no update.
        /// </summary>
        public string CustomLabel
        {
            get
            {
                return _CustomLabel;
            }

            set
            {
                if (_CustomLabel != value)
                {
                    _CustomLabel = value;
                    RaisePropertyChanged(() => CustomLabel);
                }
            } }

        /// <summary>
        /// Set by `SetIsUnreadable` from the summary presence, the width, the height and the
        /// refresh rate.
        /// </summary>
        public override bool IsUnreadable
        {
            get  { return _mIsUnreadable; }
        }
        public override EDIDSource Source
        {
            get  { return _mSource; }
        }
        public override EDIDVideoFormat VideoFormat
        {
            get  { return _mVideoFormat; }
        }
        public override string VideoFormatToString
        {
            get  { return _mVideoFormatToString; }
        }
        public override EDIDAudioFormat AudioFormat
        {
            get  { return _mAudioFormat; }
        }
        public override string AudioFormatToString
        {
            get  { return _mAudioFormatToString; }
        }
        public override double RefreshRate
        {
            get  { return _mRefreshRate; }
        }
        public override string RefreshRateToString
        {
            get  { return _mRefreshRateToString; }
        }
        public override string DeviceResolution
        {
            get  { return _mDeviceResolution; }
        }
        public override string Resolution
        {
            get  { return _mResolution; }
        }
        public override bool IsHDTVResolution
        {
            get  { return _mIsHDTVResolution; }
        }
        public override string ResolutionVideoString
        {
            get  { return _mResolutionVideoString; }
        }
        public override int HorizontalResolution
        {
            get  { return _mHorizontalResolution; }
        }
        public override int VerticalResolution
        {
            get { return _mVerticalResolution; }
        }
        public override string TimingsToString
        {
            get  { return _mTimingsToString; }
        }
        public IEnumerable<IEDIDTiming> EstablishedTimings
        {
            get  { return _mEstablishedTimings; }
        }
        public IEnumerable<IEDIDTiming> StandardTimings
        {
            get  { return _mStandardTimings; }
        }
        public IEnumerable<IEDIDTiming> DetailDescriptorTimings
        {
            get  { return _mDetailDescriptorTimings; }
        }
        /// <summary>
        /// Unlike the neighbouring members, this returns the list type itself rather than an
        /// `IEnumerable`.
        /// </summary>
        public List<IEDIDTiming> MonitorDescriptorTimings
        {
            get  { return _mMontiorDescriptorTimings; }
        }
        public override bool IsExtended
        {
            get  { return _IsExtended; }
        }
        public IEnumerable<IEDIDTiming> ExtensionVideoDataBlockTimings
        {
            get  { return _mExtensionVideoDataBlockTimings; }
        }
        public IEnumerable<IEDIDTiming> ExtensionDetailDescriptorTimings
        {
            get  { return _mExtensionDetailDescriptorTimings; }
        }
        public IEnumerable<IEDIDTiming> ExtensionMonitorDescriptorTimings
        {
            get  { return _mExtensionMonitorDescriptorTimings; }
        }
        /// <summary>
        /// The result of `GetAllTimings`, fixed at construction.
        /// </summary>
        public override IEnumerable<IEDIDTiming> AllTimings
        {
            get  { return _AllTimings; }
        }

        /// <summary>
        /// Builds one "native" timing from the current width, height, interlace, HDTV and YUV 4:2:0
        /// flags and the whole `RefreshRates` list, then appends the seven per-source lists.
        /// `AddRange` needs every list to be non-null, so this must run after all seven timing
        /// setters.
        /// </summary>
        private List<IEDIDTiming> GetAllTimings()
        {
            // The native entry carries every value in `RefreshRates`, so it can hold several
            // rates, for example 50 and 60, where the other entries hold one.
            var allTimesList = new List<IEDIDTiming>()
            {
                new EDIDTiming(new EDIDResolution(HorizontalResolution,VerticalResolution,IsInterlaced,IsHDTVResolution,IsYUV420Supported),new EDIDRefreshRate(RefreshRates))
            };

            // The sources are appended in a fixed order: established, standard, base detailed,
            // base monitor descriptor, then the three CEA extension sources.
            allTimesList.AddRange(EstablishedTimings);
            allTimesList.AddRange(StandardTimings);
            allTimesList.AddRange(DetailDescriptorTimings);
            allTimesList.AddRange(MonitorDescriptorTimings);
            allTimesList.AddRange(ExtensionVideoDataBlockTimings);
            allTimesList.AddRange(ExtensionDetailDescriptorTimings);
            allTimesList.AddRange(ExtensionMonitorDescriptorTimings);
           
            // `Distinct` keeps the first of each group that the comparer treats as equal and keeps
            // list order. The native entry therefore survives over any later duplicate of it.
            return allTimesList.Distinct(new EDIDTimingEqualityComparer()).ToList();
        }

        /// <summary>
        /// Turns the established-timings flags of the base block into timings, one per set flag,
        /// each with a fixed size and a single rate. None is marked interlaced, HDTV or YUV 4:2:0.
        /// A null anywhere along the path leaves the list empty.
        /// </summary>
        private void SetEstablishedTimings()
        {
            try
            {
                _mEstablishedTimings = new List<IEDIDTiming>();
                if (_deviceEDID != null &&
                            _deviceEDID.Blocks != null &&
                            _deviceEDID.Blocks.EDIDVesaBlock != null &&
                             _deviceEDID.Blocks.EDIDVesaBlock.Segments != null &&
                            _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings != null && 
                            _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings != null)
                {
                    // The entries are added in the order of these checks, not in flag bit order.
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._1024x768_60Hz)
                    {
                        // For example, when this flag is set the list gains one 1024x768 timing
                        // with the single rate 60.0.
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(1024, 768, false, false, false), new EDIDRefreshRate(new List<double> { 60.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._1024x768_70Hz)
                    {

                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(1024, 768, false, false, false), new EDIDRefreshRate(new List<double> { 70.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._1024x768_75Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(1024, 768, false, false, false), new EDIDRefreshRate(new List<double> { 75.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._1024x768_87Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(1024, 768, false, false, false), new EDIDRefreshRate(new List<double> { 87.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._1280x1024_75Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(1280, 1024, false, false, false), new EDIDRefreshRate(new List<double> { 75.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._640x480_60Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(640, 480, false, false, false), new EDIDRefreshRate(new List<double> { 60.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._640x480_67Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(640, 480, false, false, false), new EDIDRefreshRate(new List<double> { 67.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._640x480_72Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(640, 480, false, false, false), new EDIDRefreshRate(new List<double> { 72.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._640x480_75Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(640, 480, false, false, false), new EDIDRefreshRate(new List<double> { 75.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._720x400_70Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(720, 400, false, false, false), new EDIDRefreshRate(new List<double> { 70.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._720x400_88Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(720, 400, false, false, false), new EDIDRefreshRate(new List<double> { 88.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._800x600_56Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(800, 600, false, false, false), new EDIDRefreshRate(new List<double> { 56.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._800x600_60Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(800, 600, false, false, false), new EDIDRefreshRate(new List<double> { 60.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._800x600_72Hz)
                    {

                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(800, 600, false, false, false), new EDIDRefreshRate(new List<double> { 72.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._800x600_75Hz)
                    {

                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(800, 600, false, false, false), new EDIDRefreshRate(new List<double> { 75.0 })));
                    }
                    if (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings._832x624_75Hz)
                    {
                        _mEstablishedTimings.Add(new EDIDTiming(new EDIDResolution(832, 624, false, false, false), new EDIDRefreshRate(new List<double> { 75.0 })));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the scan. Timings added before it stay in the list, and the
                // error goes to the base handler.
                HandlePropertyException(ex);
            }
        }

        /// <summary>
        /// Converts the standard timing identifications of the base block into single-rate timings.
        /// It skips any entry with a zero or negative width, height or rate, then removes
        /// duplicates.
        /// </summary>
        private void SetStandardTimings()
        {
            try
            {
                _mStandardTimings = new List<IEDIDTiming>();
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDStandardTimings?.STDTimingIdentifications != null)
                {
                    foreach (var standardTime in _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDStandardTimings.STDTimingIdentifications.ToList())
                    {
                        // For example, an unused identification that reports 0x0 at 0 Hz is
                        // skipped, while 1280x1024 at 60 Hz is kept.
                        if (standardTime.ActivePixelsHorizontal > 0 &&
                            standardTime.ActivePixelsVertical > 0 &&
                            standardTime.ImageRefreshRate > 0)
                        {
                            _mStandardTimings.Add(new EDIDTiming(new EDIDResolution(standardTime.ActivePixelsHorizontal, standardTime.ActivePixelsVertical, false, false, false), new EDIDRefreshRate(new List<double> { standardTime.ImageRefreshRate })));
                        }
                    }
                    // Duplicates are removed only when identifications exist; otherwise the list
                    // simply stays empty.
                    _mStandardTimings = _mStandardTimings.Distinct(new EDIDTimingEqualityComparer()).ToList();
                }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }

        /// <summary>
        /// Turns each base-block detailed timing descriptor with a positive active width and height
        /// into a timing whose rate is derived from the pixel clock and the total line and frame
        /// size.
        /// </summary>
        private void SetDetailDescriptorTimings()
        {
            _mDetailDescriptorTimings = new List<IEDIDTiming>();
            try
            {
                    if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors != null)
                    {
                        foreach (var descriptor in _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors.ToList())
                        {
                            if (descriptor.VerticalActive > 0 &&
                                descriptor.HorizontalActive > 0)
                            {
                                // Rate = pixel clock / ((active + blanking horizontally) × (active
                                // + blanking vertically)) × 1,000,000, rounded up. For example, a
                                // clock of 148.5 with totals 2200 and 1125 gives 148.5 / 2,475,000
                                // × 1,000,000 = 60. A result of 59.94 would round up to 60.
                                decimal freq = decimal.Ceiling(Convert.ToDecimal(descriptor.PixelClock / ((descriptor.HorizontalActive + descriptor.HorizontalBlanking) * (descriptor.VerticalActive + descriptor.VerticalBlanking)) * 1000000));
                                _mDetailDescriptorTimings.Add(new EDIDTiming(new EDIDResolution(descriptor.HorizontalActive, descriptor.VerticalActive, false, false, false), new EDIDRefreshRate(new List<double>() { Convert.ToDouble(freq) })));
                            }
                        }
                    }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }

        /// <summary>
        /// Reads timing text from the base block's serial-number descriptor string and turns it
        /// into one timing. For HDTV devices the text is split around the first usable 'p' or 'i';
        /// otherwise it is split on spaces. The first piece is passed as the frequency string and
        /// the second as the resolution string.
        /// </summary>
        private void SetMonitorDescriptorTimings()
        {
            _mMontiorDescriptorTimings = new List<IEDIDTiming>();
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDMonitorSerialNumberDescriptor?.MonitorSerialNumber != null)
                {
                    var serial_number = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDMonitorSerialNumberDescriptor.MonitorSerialNumber;
                    char[] author_array = serial_number.ToCharArray();
                    // 1-based position of the character being examined. The 'p' or 'i' at position
                    // 6 is never used as the split marker.
                    int i = 0;

                    if (IsHDTVResolution)
                    {
                        foreach (var c in author_array)
                        {
                            i++;

                            // For example, the text "1080p60" reaches 'p' at position 5, so it
                            // splits into "1080" and "60", and the helper receives "1080", 'p' and
                            // "60".
                            if (i != 6 && (c == 'p' || c == 'i'))
                            {
                                // The split does not depend on which character matched, so every
                                // match produces the same pieces. Only `c` differs between
                                // attempts.
                                string[] arrayResolutionRefreshRate = serial_number.Split(new char[] { ' ', 'p', 'i' });
                                string resolutionString = null;
                                string frequencyString = null;
                                if (arrayResolutionRefreshRate.Count() >= 1)
                                {
                                    frequencyString = arrayResolutionRefreshRate[0];
                                }
                                if (arrayResolutionRefreshRate.Count() >= 2)
                                {
                                    resolutionString = arrayResolutionRefreshRate[1];
                                }
                                // The entry is accepted only when both pieces are non-empty and
                                // the second is none of "2Ch", "Multi" or "MCh". Text such as
                                // "1080p 60" splits into "1080", "" and "60", so its second piece
                                // is empty and it is rejected.
                                if (arrayResolutionRefreshRate.Count() >= 2 && !string.IsNullOrEmpty(frequencyString) && !string.IsNullOrEmpty(resolutionString) && resolutionString != "2Ch" && resolutionString != "Multi" && resolutionString != "MCh")
                                {
                                    // `MonitorDescriptorTiming` also receives the matched
                                    // character. The single object that the helper returns serves
                                    // as both the resolution part and the refresh part of the new
                                    // timing.
                                    var monitorTiming = EDIDCommonTimingHelper.CreateEdidForCommonTiming(EDIDFormats.MonitorDescriptorTiming(frequencyString, c, resolutionString));
                                    _mMontiorDescriptorTimings.Add(new EDIDTiming(monitorTiming, monitorTiming));
                                    // Stops at the first accepted entry, so one descriptor yields
                                    // at most one timing. A rejected match lets the loop move on
                                    // to the next 'p' or 'i'.
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For example, "A B C" splits into "A" as the first piece and "B" as the
                        // second; "C" is ignored. A single word has no second piece and adds
                        // nothing.
                        string[] arrayResolutionRefreshRate = serial_number.Split(new char[] { ' ' });
                        string resolutionString = null;
                        string frequencyString = null;

                        if (arrayResolutionRefreshRate.Count() >= 1)
                        {
                            frequencyString = arrayResolutionRefreshRate[0];
                        }
                        if (arrayResolutionRefreshRate.Count() >= 2)
                        {
                            resolutionString = arrayResolutionRefreshRate[1];
                        }
                        if (arrayResolutionRefreshRate.Count() >= 2 && !string.IsNullOrEmpty(frequencyString) && !string.IsNullOrEmpty(resolutionString) && resolutionString != "2Ch" && resolutionString != "Multi" && resolutionString != "MCh")
                        {
                            var monitorTiming = EDIDCommonTimingHelper.CreateEdidForCommonTiming(EDIDFormats.Timing(frequencyString, resolutionString));
                            _mMontiorDescriptorTimings.Add(new EDIDTiming(monitorTiming, monitorTiming));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }

        /// <summary>
        /// Walks every short video descriptor in every video data block of every CEA extension
        /// block. It looks each code up as an index into the `CEAVideoDataConverter` table and
        /// collects the matching timings.
        /// </summary>
        private void SetExtensionVideoDataBlockTimings()
        {
            _mExtensionVideoDataBlockTimings = new List<IEDIDTiming>();

            try
            {
                var cEAVideoDataConverter = new CEAVideoDataConverter();

                // Runs only for extended EDIDs, so `SetIsExtended` must have run first. Otherwise
                // the list stays empty.
                if (IsExtended)
                {                                        
                    bool isrefreshRateFound = false;
                    foreach (var cEA861EBlock in _deviceEDID.Blocks.CEA861Blocks)
                    {
                        if (cEA861EBlock?.Segments?.CEAVideoDataBlock != null && cEA861EBlock.Segments.CEAVideoDataBlock.Any())
                        {
                            foreach (var cEAVideoDataBlock in cEA861EBlock.Segments.CEAVideoDataBlock)
                            {
                                if (cEAVideoDataBlock.ShortVideoDescriptors != null && cEAVideoDataBlock.ShortVideoDescriptors.Any())
                                {
                                    foreach (var shortVideoDescriptor in cEAVideoDataBlock.ShortVideoDescriptors)
                                    {
                                        int videoIdCode = Convert.ToInt32(shortVideoDescriptor.VideoIDCode);
                                        // Codes past the end of the table are skipped. For
                                        // example, with a table of 220 entries, code 219 is looked
                                        // up and code 220 is ignored.
                                        if (videoIdCode <= cEAVideoDataConverter.VideoDataCollection.Count() - 1)
                                        {
                                            var edidTiming = cEAVideoDataConverter.VideoDataCollection[videoIdCode];
                                            // Only the first rate of the looked-up timing is used.
                                            // The cast assumes the table holds `EDIDTiming`
                                            // objects, and a failure lands in the catch block.
                                            double refreshRate = (edidTiming as EDIDTiming).RefreshRateData.RefreshRates.First();
                                            // This reads `DeviceResolution` and the HDTV flag from
                                            // the earlier steps of `Init`. `SetIsInterlaced` has
                                            // not run yet at this point, so `IsInterlaced` still
                                            // holds its default value of false.
                                            if (DeviceResolution == "1920x1080" && !IsInterlaced && IsHDTVResolution)
                                            {
                                                // For a 1920x1080 progressive HDTV device, the rates
                                                // of codes 32 and 33 are merged into `RefreshRates`
                                                // without duplicates. Every other code only adds its
                                                // timing.
                                                if (videoIdCode == 32 || videoIdCode == 33)
                                                {
                                                    if (!RefreshRates.Contains(refreshRate))
                                                    {
                                                        RefreshRates.Add(refreshRate);
                                                        isrefreshRateFound = true;
                                                    }
                                                }
                                            }
                                            _mExtensionVideoDataBlockTimings.Add(edidTiming);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When a rate was added, the list is sorted, and the refresh rate text and
                    // timing string are rebuilt. `Init` calls both setters again later, so those
                    // later calls set the final text.
                    if(isrefreshRateFound)
                    {
                        RefreshRates = RefreshRates.OrderBy(x => x).ToList();
                        SetEDIDRefreshRate();
                        SetTimingToString();
                    }
                    // Removes duplicate timings that appear in more than one data block or
                    // extension block.
                    _mExtensionVideoDataBlockTimings = _mExtensionVideoDataBlockTimings.Distinct(new EDIDTimingEqualityComparer()).ToList();
                }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }
        

        /// <summary>
        /// Applies the same pixel-clock rate formula as `SetDetailDescriptorTimings` to the
        /// detailed timing descriptors of every CEA extension block, collecting all of them into
        /// one list.
        /// </summary>
        private void SetExtensionDetailDescriptorTimings()
        {
            _mExtensionDetailDescriptorTimings = new List<IEDIDTiming>();

            try
            {
                if (IsExtended)
                {
                    if (_deviceEDID?.Blocks?.CEA861Blocks != null)
                    {
                        foreach (var block in _deviceEDID.Blocks.CEA861Blocks)
                        {
                            // Each block's segments are cast to `IEDIDDescriptorSegments` to reach
                            // their detailed descriptors. A block whose segments cannot be cast
                            // ends the method through the catch block.
                            foreach (var descriptor in ((IEDIDDescriptorSegments)block.Segments).EDIDDetailedTimingDescriptors)
                            {
                                if (descriptor.VerticalActive > 0 && descriptor.HorizontalActive > 0)
                                {
                                    // For example, a clock of 74.25 with totals 1650 and 750 gives
                                    // 74.25 / 1,237,500 × 1,000,000 = 60.
                                    decimal freq = decimal.Ceiling(Convert.ToDecimal(descriptor.PixelClock / ((descriptor.HorizontalActive + descriptor.HorizontalBlanking) * (descriptor.VerticalActive + descriptor.VerticalBlanking)) * 1000000));
                                    _mExtensionDetailDescriptorTimings.Add(new EDIDTiming(new EDIDResolution(descriptor.HorizontalActive, descriptor.VerticalActive, false, false, false), new EDIDRefreshRate(new List<double> { 
                                    Convert.ToDouble(freq)})));
                                }
                            }
                            var finalValue = _mExtensionDetailDescriptorTimings.Distinct().ToList();

                            _mExtensionDetailDescriptorTimings = finalValue;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }

        /// <summary>
        /// Applies the serial-number text parsing of `SetMonitorDescriptorTimings` to each CEA
        /// extension block. Timings from all blocks accumulate in one list.
        /// </summary>
        private void SetExtensionMonitorDescriptorTimings()
        {
            _mExtensionMonitorDescriptorTimings = new List<IEDIDTiming>();

            try
            {
                if (IsExtended)
                {
                    if (_deviceEDID.Blocks?.CEA861Blocks != null)
                    {
                        foreach (var block in _deviceEDID.Blocks.CEA861Blocks)
                        {
                            if (((IEDIDDescriptorSegments)block.Segments).EDIDMonitorSerialNumberDescriptor?.MonitorSerialNumber != null)
                            {
                                var serial_number = ((IEDIDDescriptorSegments)block.Segments).EDIDMonitorSerialNumberDescriptor.MonitorSerialNumber;
                                char[] author_array = serial_number.ToCharArray();
                                int i = 0;
                                // The HDTV flag from the earlier steps of `Init` chooses between
                                // splitting around 'p' or 'i' and splitting on spaces.
                                if (IsHDTVResolution)
                                {
                                    foreach (var c in author_array)
                                    {
                                        i++;

                                        if (i != 6 && c == 'p' || c == 'i')
                                        {
                                            string[] arrayResolutionRefreshRate = serial_number.Split(new char[] { ' ', 'p', 'i' });
                                            string resolutionString = null;
                                            string frequencyString = null;
                                            if (arrayResolutionRefreshRate.Count() >= 1)
                                            {
                                                frequencyString = arrayResolutionRefreshRate[0];
                                            }
                                            if (arrayResolutionRefreshRate.Count() >= 2)
                                            {
                                                resolutionString = arrayResolutionRefreshRate[1];
                                            }
                                            if (arrayResolutionRefreshRate.Count() >= 2 && !string.IsNullOrEmpty(frequencyString) && !string.IsNullOrEmpty(resolutionString) && resolutionString != "2Ch" && resolutionString != "Multi" && resolutionString != "MCh")
                                            {
                                                var monitorTiming = EDIDCommonTimingHelper.CreateEdidForCommonTiming(EDIDFormats.MonitorDescriptorTiming(frequencyString, c, resolutionString));
                                                _mExtensionMonitorDescriptorTimings.Add(new EDIDTiming(monitorTiming, monitorTiming));
                                                // Leaves only the character loop of the current
                                                // block; the remaining blocks are still parsed.
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string[] arrayResolutionRefreshRate = serial_number.Split(new char[] { ' ' });
                                    string resolutionString = null;
                                    string frequencyString = null;
                                    if (arrayResolutionRefreshRate.Count() >= 1)
                                    {
                                        frequencyString = arrayResolutionRefreshRate[0];
                                    }
                                    if (arrayResolutionRefreshRate.Count() >= 2)
                                    {
                                        resolutionString = arrayResolutionRefreshRate[1];
                                    }
                                    if (arrayResolutionRefreshRate.Count() >= 2 && !string.IsNullOrEmpty(frequencyString) && !string.IsNullOrEmpty(resolutionString) && resolutionString != "2Ch" && resolutionString != "Multi" && resolutionString != "MCh")
                                    {
                                        var monitorTiming = EDIDCommonTimingHelper.CreateEdidForCommonTiming(EDIDFormats.Timing(frequencyString, resolutionString));
                                        _mExtensionMonitorDescriptorTimings.Add(new EDIDTiming(monitorTiming, monitorTiming));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                HandlePropertyException(exception);
            }
        }

        public override int DesciptorOneAudioMaxChannel
        {
            get  { return _mDesciptorOneAudioMaxChannel; }
        }
        public override int DesciptorTwoAudioMaxChannel
        {
            get { return _mDesciptorTwoAudioMaxChannel; }
        }
        public override int TotatDescriptors
        {
            get  { return _mTotatDescriptors; }
        }
        public override bool IsInterlaced
        {
            get { return _mIsInterlaced; }
        }
        public override string ManufactureName
        {
            get { return _mManufactureName; }
        }
        public override int EDIDBufferSize
        {
            get { return _mEDIDBufferSize; }
        }
        public override byte[] EDIDBuffer
        {
            get { return _mEDIDBuffer; }
        }

        /// <summary>
        /// Cache for the content model built from the EDID. It is filled on first use of
        /// `ContentDTO` and cleared by `CleanUp`.
        /// </summary>
        private IEDIDContentDTO _contentDTO;

        /// <summary>The model of the EDID, built once for the readings that need it.</summary>
        private IEDIDContentDTO ContentDTO
        {
            // The first read, normally from `SetEDIDVideoFormat` early in `Init`, builds the
            // model. Later reads, including the colour depth lookup, reuse it.
            get { return _contentDTO ?? (_contentDTO = new EDIDContentDTOBuilder(_deviceEDID).Build()); }
        }

        #region Constructor(s)
        /// <summary>
        /// Everything is computed synchronously here. All getters return final values as soon as
        /// construction returns.
        /// </summary>
        public EDIDFileVM(IEDID edid)
        {
            _deviceEDID = edid;
            Init();
        }
        #endregion

        /// <summary>
        /// Runs the setters in an order where each reads only values that earlier calls have
        /// already produced. Moving a call can leave it reading defaults such as 0, false, null or
        /// empty strings.
        /// </summary>
        private void Init()
        {
            // Runs first because the audio format, the extension timings and the descriptor counts
            // all check `IsExtended`.
            SetIsExtended();
            // The video format must be known before the HDTV check and before `SetHDMI_2_1_Data`,
            // which both depend on it.
            SetEDIDVideoFormat();
            SetEDIDAudioFormat();
            // First pass: the native values come from the summary timings, which gives the HDTV
            // flag and the descriptor parsing below a device resolution to test.
            SetEDIDDeviceResolution();
            SetEdidisHdtvResolution();
            SetEstablishedTimings();
            SetStandardTimings();
            SetDetailDescriptorTimings();
            SetMonitorDescriptorTimings();
            SetExtensionVideoDataBlockTimings();
            SetExtensionDetailDescriptorTimings();
            SetExtensionMonitorDescriptorTimings();
            // May replace the native values with the largest timing found in the lists built
            // above. This needs all seven timing lists to exist.
            SetHDMI_2_1_Data();
            // Second pass: the size string and HDTV flag are rebuilt from any HDMI 2.1 values. The
            // summary is not re-read, because the native values are no longer both zero.
            SetEDIDDeviceResolution();
            SetEdidisHdtvResolution();
            // These two calls copy the now-final native size into the public width and height.
            SetVerticalResolution();
            SetHorizontalResolution();
            SetPixelClock();
            SetHorizontalBlanking();
            SetVerticalBlanking();
            // Sets the refresh rate from the final native frequency and adds that frequency to
            // `RefreshRates`.
            SetEDIDRefreshRate();
            SetEDIDBufferSize();
            SetManufacturerName();
            // Must precede `SetEdidhdtvResolution`, which chooses between labels such as "1080i"
            // and "1080p" from this flag.
            SetIsInterlaced();
            SetEDIDResolutionVideoString();
            SetEDIDHorizontalResolution();
            SetDesciptorAudioChannel();
            SetTotatDescriptors();
            SetEDIDExtentionCount();
            SetEDIDFilePath();
            SetEDIDSource();
            SetIsUnreadable();
            // Builds the resolution label, then the timing string from it. After that, the YCbCr
            // 4:2:0 step may overwrite the label, the rate and the timing string.
            SetEdidhdtvResolution();
            SetTimingToString();
            SetTimingsForYuv420Support();
            // Built after the YCbCr 4:2:0 step, so the native entry carries `IsYUV420Supported`
            // and the possibly reduced `RefreshRates`.
            _AllTimings = GetAllTimings();
            // `SetProperties` runs last; it needs the manufacturer name already set.
            SetProperties();
        }

        /// <summary>
        /// Picks the largest timing from all seven lists. It keeps the entries with the maximum
        /// width; if several remain, it prefers progressive ones, then the maximum height, then the
        /// highest first rate, taking the first in list order on a tie. The choice replaces the
        /// native values only for HDMI 2.1.
        /// </summary>
        private void SetHDMI_2_1_Data()
        {
            List<IEDIDTiming> timings = new List<IEDIDTiming>();
            timings.AddRange(EstablishedTimings);
            timings.AddRange(StandardTimings);
            timings.AddRange(DetailDescriptorTimings);
            timings.AddRange(MonitorDescriptorTimings);
            timings.AddRange(ExtensionVideoDataBlockTimings);
            timings.AddRange(ExtensionDetailDescriptorTimings);
            timings.AddRange(ExtensionMonitorDescriptorTimings);

            IEDIDTiming timing = null;
            // With an empty combined list the lambda never runs, so no maximum is computed and
            // `timing` ends up null.
            var maxHorizontal = timings.Where(a => (a as EDIDTiming).ResolutionData.HorizontalResolution == timings.Max(b => (b as EDIDTiming).ResolutionData.HorizontalResolution));
            if (maxHorizontal.Count() > 1)
            {
                // Interlaced entries are dropped only when at least one progressive entry has the
                // same width; otherwise the interlaced ones remain candidates.
                if (maxHorizontal.Where(a => !(a as EDIDTiming).ResolutionData.IsInterlaced).Count() > 0)
                {
                    maxHorizontal = maxHorizontal.Where(a => !(a as EDIDTiming).ResolutionData.IsInterlaced).Select(a => a);
                }
                var maxHorizontalVertical = maxHorizontal.Where(a => (a as EDIDTiming).ResolutionData.VerticalResolution == maxHorizontal.Max(b => (b as EDIDTiming).ResolutionData.VerticalResolution));
                // For example, 3840x2160 at 30 and 3840x2160 at 60 tie on width and height, so the
                // 60 Hz entry becomes the native timing.
                timing = maxHorizontalVertical.Where(a => (a as EDIDTiming).RefreshRateData.RefreshRates.First() == maxHorizontalVertical.Max(b => (b as EDIDTiming).RefreshRateData.RefreshRates.First())).FirstOrDefault();
            }
            else
            {
                timing = maxHorizontal.FirstOrDefault();
            }

            // For any other video format the native values stay as the first pass of
            // `SetEDIDDeviceResolution` set them from the summary.
            if (VideoFormat == EDIDVideoFormat.HDMIv21)
            {
                _nativeHorizontalResolution = (timing as EDIDTiming).ResolutionData.HorizontalResolution;
                _nativeVerticalResolution = (timing as EDIDTiming).ResolutionData.VerticalResolution;
                _nativeVerticalFrequency = (timing as EDIDTiming).RefreshRateData.RefreshRates.First();
            }

        }

        /// <summary>
        /// Marks the object as holding data, sets the vendor flag, and attaches the lazy colour
        /// depth. It then copies sync details from the first base-block detailed descriptor and
        /// derives the back porches from them.
        /// </summary>
        private void SetProperties()
        {
            IsNull = false;
            var serialNumber = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID.SerialNumber == 0;
            // True only when the manufacturer name equals the display name that the code "EXN"
            // maps to and the product serial number is zero.
            IsLanterex = _mManufactureName.Equals("Lanterex") & serialNumber ? true : false;
            // Only the factory is attached here, so reading the colour depth is deferred until
            // `ColorBitDepth.Value` is first used.
            ColorBitDepth = new Lazy<Lanterex.EDIDLib.ColorBitDepth>(SetVideoBitDepth);

            try
            {
                // Without a first detailed descriptor, all of these properties keep their previous
                // values.
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors?.Length > 0)
                {
                    VerticalPolarity = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VerticalPolarity;
                    HorizontalPolarity = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].HorizontalPolarity;
                    StereoMode = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].StereoMode;
                    HorizontalTotal = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.HTotal;
                    VerticalTotal = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.VTotal;
                    HorizontalPulseWidth = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].HorizontalSyncPulse;
                    VerticalPulseWidth = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VerticalSyncPulse;
                    int hBlanking = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.HBlanking;
                    int hSyncOffset = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.HSyncOffset;
                    // Horizontal back porch = blanking − sync offset − pulse width. For example,
                    // 280 − 88 − 44 = 148.
                    int horizontalBackPorch = hBlanking - hSyncOffset - HorizontalPulseWidth;
                    HorizontalBackPorch = horizontalBackPorch;
                    int vBlanking = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.VBlanking;
                    int vSyncOffSet = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VideoTiming.VSyncOffset;
                    // The vertical back porch uses the same formula. For example, 45 − 4 − 5 = 36.
                    int verticalBachPort = vBlanking - vSyncOffSet - VerticalPulseWidth;
                    VerticalBackPorch = verticalBachPort;
                }
            }
            catch (Exception EDIDFileVMEx)
            {
                // The error is logged under the Information category. Properties set before the
                // failure keep their values.
                LoggerInstance.WriteError(new Exception("EDIDFileVM exception for EDIDManager II", EDIDFileVMEx), Category.Information);
            }
        }

        /// <summary>
        /// Reads the extension flag of the base block. If the flag is numeric, `Convert.ToBoolean`
        /// turns any nonzero value into true. A missing flag leaves the default false, and a failed
        /// conversion sets false explicitly.
        /// </summary>
        private void SetIsExtended()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDExtensionFlag?.ExtensionFlag != null)
                {
                    _IsExtended = Convert.ToBoolean(_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDExtensionFlag.ExtensionFlag);
                }
            }
            catch
            {
                _IsExtended = false;
            }
        }

        /// <summary>
        /// Factory for the lazy colour depth. HDMI summaries read the vendor-specific block; other
        /// formats read the digital features segment. Unknown and Undefined are both folded into
        /// `ColorBitDepthUnDefined`, so this method never returns those two values.
        /// </summary>
        private ColorBitDepth SetVideoBitDepth()
        {
            try
            {
                ColorBitDepth colorDepth = Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthUnDefined;
                if (_deviceEDID.SummaryInfo.VideoFormat == eSummaryVideoFormat.HDMI)
                {
                    colorDepth = GetHDMIColorBitDepthValues();
                }
                else
                {
                    colorDepth = _deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDisplayDigitalFeatures?.ColorBitDepth ?? Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthUnDefined;
                }

                // `GetHDMIColorBitDepthValues` returns Undefined when no block decides, so this
                // step also covers that case.
                if (colorDepth == Lanterex.EDIDLib.ColorBitDepth.Unknown || colorDepth == Lanterex.EDIDLib.ColorBitDepth.Undefined)
                {
                    colorDepth = Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthUnDefined;
                }
                return colorDepth;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetVideoBitDepth exception for EDIDManager II", ex), Category.Information);
                // Failures, including an empty colour depth list in a vendor-specific block,
                // return the same undefined value as a missing depth.
                return Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthUnDefined;
            }
        }

        /// <summary>
        /// Scans the CEA data blocks in order. The first HDMI vendor-specific block whose last
        /// colour depth entry is "8", "10" or "12" decides the result; any other last entry moves
        /// the scan on to the next block. When no block decides, the result is Undefined.
        /// </summary>
        private ColorBitDepth GetHDMIColorBitDepthValues()
        {
            IEDIDContentDTO eDIDContentDTO = ContentDTO;
            foreach (ICEADataBlock cEADataBlock in eDIDContentDTO.CEABlock.DataBlocks)
            {
                if (cEADataBlock is ICEAHDMIVendorSpecificDataBlock cEAHDMIVendorSpecificDataBlock)
                {
                    // Only the last entry counts. For example, a list of "8", "10", "12" yields
                    // twelve-bit, and a list holding only "8" yields the undefined depth.
                    string colorBitDepth = cEAHDMIVendorSpecificDataBlock.ColorBitDepth.Last<string>();
                    if (colorBitDepth == bit8)
                    {
                        return Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthUnDefined;
                    }
                    else if (colorBitDepth == bit10)
                    {
                        return Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthTenBit;
                    }
                    else if (colorBitDepth == bit12)
                    {
                        return Lanterex.EDIDLib.ColorBitDepth.ColorBitDepthTwelveBit;
                    }
                }
            }
            return Lanterex.EDIDLib.ColorBitDepth.Undefined;
        }

        /// <summary>
        /// Copies the native height chosen earlier. It stays 0 when neither the summary nor the
        /// HDMI 2.1 pick supplied one, which later marks the EDID unreadable.
        /// </summary>
        private void SetVerticalResolution()
        {
            try
            {
                _mVerticalResolution = _nativeVerticalResolution;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetVerticalResolution exception for EDIDManager II", ex), Category.Information);
                _mVerticalResolution = 0;
            }
        }

        /// <summary>
        /// Copies the native width. `SetEDIDHorizontalResolution` below assigns the same value
        /// again.
        /// </summary>
        private void SetHorizontalResolution()
        {
            try
            {
                _mHorizontalResolution = _nativeHorizontalResolution;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetHorizontalResolution exception for EDIDManager II", ex), Category.Information);
                _mHorizontalResolution = 0;
            }
        }

        private void SetEDIDHorizontalResolution()
        {
            try
            {
                _mHorizontalResolution = _nativeHorizontalResolution;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDHorizontalResolution exception for EDIDManager II", ex), Category.Information);
                _mHorizontalResolution = 0;
            }
        }

        /// <summary>
        /// Joins the current resolution label and the video format text with a space, for example
        /// "1080p" and the HDMI text. It gives " - " when the summary has no timings.
        /// </summary>
        private void SetEDIDResolutionVideoString()
        {
            try
            {
                if (_deviceEDID?.SummaryInfo?.Timings != null)
                {
                    _mResolutionVideoString = Resolution + " " + VideoFormatToString;
                }
                else
                {
                    _mResolutionVideoString = " - ";
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDResolutionVideoString exception for EDIDManager II", ex), Category.Information);
                _mResolutionVideoString = " - ";
            }
        }

        /// <summary>
        /// Fills the native size and frequency from the summary timings only when width and height
        /// are both still zero, so HDMI 2.1 values set in between survive the second call. It then
        /// formats the size as width "x" height.
        /// </summary>
        private void SetEDIDDeviceResolution()
        {
            try
            {
                if (_deviceEDID?.SummaryInfo?.Timings != null)
                {
                    if (_nativeHorizontalResolution == 0 && _nativeVerticalResolution == 0)
                    {
                        _nativeHorizontalResolution = _deviceEDID.SummaryInfo.Timings.HorizontalResolution;
                        _nativeVerticalResolution = _deviceEDID.SummaryInfo.Timings.VerticalResolution;
                        _nativeVerticalFrequency = _deviceEDID.SummaryInfo.Timings.VerticalFrequency;
                    }
                }
                // For example, 1920 and 1080 give "1920x1080". Without summary timings the string
                // is " - ", even when HDMI 2.1 values exist.
                _mDeviceResolution = _deviceEDID?.SummaryInfo?.Timings != null ? string.Format("{0}x{1}", 
                    _nativeHorizontalResolution, _nativeVerticalResolution) : " - ";
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDDeviceResolution exception for EDIDManager II", ex), Category.Information);
                _mDeviceResolution = " - ";
            }
        }

        /// <summary>
        /// Sets the HDTV flag only when the "WxH" device string is one of the listed sizes and the
        /// video format is HDMI 1.3, 1.4, 2.0 or 2.1. For example, 1920x1080 over DVI leaves the
        /// flag false.
        /// </summary>
        private void SetEdidisHdtvResolution()
        {
            if (DeviceResolution == "7680x4320" ||
                DeviceResolution == "10240x4320" ||
                DeviceResolution == "4096x2160" ||
                DeviceResolution == "3840x2160" ||
                DeviceResolution == "2048x1080" ||
                DeviceResolution == "1920x1080" ||
                DeviceResolution == "1280x720" ||
                DeviceResolution == "720x480" ||
                DeviceResolution == "720x576")
            {
                if (VideoFormat == EDIDVideoFormat.HDMIv13 ||
                    VideoFormat == EDIDVideoFormat.HDMIv14 ||
                    VideoFormat == EDIDVideoFormat.HDMIv20 ||
                    VideoFormat == EDIDVideoFormat.HDMIv21)
                {
                    _mIsHDTVResolution = true;
                }
            }
        }
        

        /// <summary>
        /// Rebuilds the device resolution text with the shared formatter, then derives the
        /// resolution label. Non-HDTV devices keep the device text; HDTV devices get short labels
        /// such as "4K" or "1080p".
        /// </summary>
        private void SetEdidhdtvResolution()
        {
            try
            {
                if (_deviceEDID?.SummaryInfo?.Timings != null)
                {
                    _mDeviceResolution = EdidManagerGlobal.Formatters.Resolution(_nativeHorizontalResolution, _nativeVerticalResolution);
                }
                else
                {
                    _mDeviceResolution = " - ";
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEdidhdtvResolution exception for EDIDManager II", ex), Category.Information);
                _mDeviceResolution = " - ";
            }

            try
            {
                // The label starts as the device text, so the early return for non-HDTV devices
                // still leaves a value.
                _mResolution = _mDeviceResolution;
                if (!IsHDTVResolution)
                {
                    return;
                }

                // The cases match only "WxH" text, so a short label appears only when the
                // formatter produced that form. Any other text falls to the default case.
                switch (_mDeviceResolution)
                {
                    case "7680x4320":
                    case "10240x4320":
                        _mResolution = "8K";
                        break;

                    case "3840x2160":
                    case "4096x2160":
                        _mResolution = "4K";
                        break;

                    case "2048x1080":
                        _mResolution = "2K";
                        break;

                    case "1920x540":
                    case "1920x1080":
                        // For example, an interlaced 1920x1080 HDTV device is labelled "1080i",
                        // and a progressive one "1080p".
                        _mResolution = IsInterlaced ? "1080i" : "1080p";
                        break;

                    case "1280x720":
                        _mResolution = IsInterlaced ? "720i" : "720p";
                        break;

                    case "720x480":
                        _mResolution = IsInterlaced ? "480i" : "480p";
                        break;

                    case "720x576":
                        _mResolution = IsInterlaced ? "576i" : "576p";
                        break;

                    default:
                        _mResolution = DeviceResolution;
                        break;
                }
            }
            catch
            {
                _mResolution = DeviceResolution;
            }
        }        

        /// <summary>
        /// Takes the pixel clock from the first base-block detailed descriptor, narrowed to float.
        /// With no descriptor the value is left as it was.
        /// </summary>
        private void SetPixelClock()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors?.Length > 0)
                {
                    PixelClock = (float)_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].PixelClock;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetPixelClock exception for EDIDManager II", ex), Category.Information);
                PixelClock = 0;
            }
        }

        /// <summary>
        /// Horizontal blanking comes from the first base-block detailed descriptor; it is set to 0
        /// only when reading it fails.
        /// </summary>
        private void SetHorizontalBlanking()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors?.Length > 0)
                {
                    HorizontalBlanking = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].HorizontalBlanking;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetHorizontalBlanking exception for EDIDManager II", ex), Category.Information);
                HorizontalBlanking = 0;
            }

        }

        /// <summary>
        /// Vertical blanking comes from the same first base-block descriptor, with the same
        /// fallback to 0 on failure.
        /// </summary>
        private void SetVerticalBlanking()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors?.Length > 0)
                {
                    VerticalBlanking = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].VerticalBlanking;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetVerticalBlanking exception for EDIDManager II", ex), Category.Information);
                VerticalBlanking = 0;
            }

        }

        /// <summary>
        /// Sets the refresh rate from the native frequency and adds it to `RefreshRates` if it is
        /// not already there, so calling this twice adds no duplicate. The rate text is formatted
        /// from the whole list.
        /// </summary>
        private void SetEDIDRefreshRate()
        {
            try
            {
                _mRefreshRate = _nativeVerticalFrequency;
                if (!RefreshRates.Contains(_mRefreshRate))
                {
                    RefreshRates.Add(_mRefreshRate);
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDRefreshRate exception for EDIDManager II", ex), Category.Information);
                _mRefreshRate = 0;
            }

            try
            {
                // For example, a list of 50 and 60 with a native frequency of 60 stays at two
                // values, and the text is built from both.
                _mRefreshRateToString = _deviceEDID?.SummaryInfo?.Timings != null ? EdidManagerGlobal.Formatters.RefreshRate(RefreshRates.ToArray()) : " - ";
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDRefreshRate exception for EDIDManager II", ex), Category.Information);
                _mRefreshRateToString = " - ";
            }
        }

        /// <summary>
        /// Combines the current resolution label and refresh rate into one timing string, or " - "
        /// without summary timings.
        /// </summary>
        private void SetTimingToString()
        {
            try
            {
                _mTimingsToString = _deviceEDID?.SummaryInfo?.Timings != null ? EDIDFormats.Timing(Resolution, RefreshRate) : " - ";
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetTimingToString exception for EDIDManager II", ex), Category.Information);
                _mTimingsToString = " - ";
            }
        }

        /// <summary>
        /// Only for extended EDIDs labelled "4K" or "8K", scans every YCbCr 4:2:0 video data block
        /// for the listed codes and keeps the highest one found. Its table entry then replaces the
        /// resolution label, the rate, the rate text and the timing string.
        /// </summary>
        private void SetTimingsForYuv420Support()
        {
            try
            {
                if (Resolution.Equals("4K") || (Resolution.Equals("8K")))
                {
                    var cEAVideoDataConverter = new CEAVideoDataConverter();
                    if (IsExtended)
                    {
                        var cEA861EBlocks = _deviceEDID.Blocks.CEA861Blocks;

                        int maximumCode = -1;
                        foreach (var cEA861EBlock in cEA861EBlocks)
                        {
                            if (cEA861EBlock?.Segments?.CEAYCbCr420VideoDataBlock != null && cEA861EBlock.Segments.CEAYCbCr420VideoDataBlock.Any())
                            {
                                foreach (var cEAYCbCr420VideoDataBlock in cEA861EBlock.Segments.CEAYCbCr420VideoDataBlock)
                                {
                                    if (cEAYCbCr420VideoDataBlock.ShortVideoDescriptors != null && cEAYCbCr420VideoDataBlock.ShortVideoDescriptors.Any())
                                    {
                                        foreach (var shortVideoDescriptor in cEAYCbCr420VideoDataBlock.ShortVideoDescriptors)
                                        {
                                            int videoIdCode = Convert.ToInt32(shortVideoDescriptor.VideoIDCode);
                                            // As in `SetExtensionVideoDataBlockTimings`, codes
                                            // past the end of the table are skipped.
                                            if (videoIdCode <= cEAVideoDataConverter.VideoDataCollection.Count() - 1)
                                            {
                                                // Only these seven codes count; any other code in
                                                // the block is ignored. For example, if codes 96 and
                                                // 102 are present, 102 is kept.
                                                if (videoIdCode == 96 || videoIdCode == 97 || videoIdCode == 101 || videoIdCode == 102 || videoIdCode == 197 || videoIdCode == 198 || videoIdCode == 199)
                                                {
                                                    if (videoIdCode > maximumCode)
                                                    {
                                                        maximumCode = videoIdCode;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // −1 means no listed code was found, so every value set earlier stays
                        // unchanged.
                        if (maximumCode != -1)
                        {
                            IsYUV420Supported = true;

                            // The flag is set even if the table entry is not an `EDIDTiming`, in
                            // which case the text and rate fields stay unchanged.
                            if (cEAVideoDataConverter.VideoDataCollection[maximumCode] is EDIDTiming edidTiming)
                            {
                                _mResolution = EDIDFormats.ResolutionYuvSupport(edidTiming.ResolutionData.Resolution);
                                _mRefreshRate = edidTiming.RefreshRateData.RefreshRates.FirstOrDefault();
                                _mRefreshRateToString = edidTiming.RefreshRateData.RefreshRateToString;
                                _mTimingsToString = EdidManagerGlobal.Formatters.Timing(_mResolution, _mRefreshRateToString);
                                // here clear the refresh rates and add it only one value
                                RefreshRates.Clear();
                                RefreshRates.Add(_mRefreshRate);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetTimingsForYuv420Support exception for EDIDManager II", ex), Category.Information);
            }
        }

        /// <summary>
        /// This method sets Audio format from _deviceEDID
        /// </summary>
        [Change("ASM", "09-28-2015", "0.0.0.0", "Updated the method to set audio format type value using ISummaryAudioFormat rather than using just descriptor1 data.")]
        [Change("ASM", "08-24-2015", "0.0.0.0", "Set default audio to none. Added IsExtended check before reading the audio information")]
        private void SetEDIDAudioFormat()
        {
            // The "none" format and its resource text are set first, so a non-extended EDID or one
            // without summary audio data ends up with them.
            try
            {

                _mAudioFormat = EDIDAudioFormat.None;
                _mAudioFormatToString = base.ResourceLocator.GetResourceString("Fixed_None");

                if ((_deviceEDID?.SummaryInfo?.AudioFormat != null) && IsExtended)
                {
                    // Set the audio format
                    _mAudioFormat = (EDIDAudioFormat)_deviceEDID.SummaryInfo.AudioFormat.AudioFormatType;
                    // The format is a direct cast of the summary's numeric type, so the two
                    // enumerations must share numeric values.
                    _mAudioFormatToString = _deviceEDID.SummaryInfo.AudioFormat.ToString();
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDAudioFormat exception for EDIDManager II", ex), Category.Information);
                _mAudioFormat = EDIDAudioFormat.None;
                _mAudioFormatToString = base.ResourceLocator.GetResourceString("Fixed_None");
            }

            // Audio counts as available only for the LPCM 2-channel, multichannel and S/PDIF
            // formats. The rank is the enum's numeric value.
            IsAudioAvailable = AudioFormat.Equals(EDIDAudioFormat.LPCM_2Ch) || AudioFormat.Equals(EDIDAudioFormat.Multi_Ch) || AudioFormat.Equals(EDIDAudioFormat.S_PDIF);
            AudioFormatRank = (int)_mAudioFormat;
        }

        /// <summary>
        /// This method sets Video format from _deviceEDID by calling InterpretVideoFormat method
        /// </summary>
        private void SetEDIDVideoFormat()
        {
            // The summary format goes through `VideoFormatInterpreter`, which builds the cached
            // content model on first use. The result is mapped to `EDIDVideoFormat` by name, so a
            // name that does not exist there throws and gives NA.
            try
            {
                VideoFormatInterpreter videoFormatInterpreter = new VideoFormatInterpreter(ContentDTO);
                eSummaryVideoFormat sumVideoFormat = _deviceEDID.SummaryInfo.VideoFormat;
                _mVideoFormat = (EDIDVideoFormat)Enum.Parse(typeof(EDIDVideoFormat), videoFormatInterpreter.InterpretVideoFormat(sumVideoFormat).ToString());
            }
            catch (Exception ex)
            {
                HandlePropertyException(ex);
                _mVideoFormat = EDIDVideoFormat.NA;
            }

            try
            {
                // The display text is built from the final format, NA included; " - " is used only
                // if conversion fails.
                _mVideoFormatToString = EdidManagerGlobal.Converters.ConvertVideoFormatToDisplayString(_mVideoFormat);
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDVideoFormat exception for EDIDManager II", ex), Category.Information);
                _mVideoFormatToString = " - ";
            }

            IsVideoAvailable = VideoFormat.Equals(eSummaryVideoFormat.DVI) || VideoFormat.Equals(eSummaryVideoFormat.HDMI) || VideoFormat.Equals(eSummaryVideoFormat.SDI) || VideoFormat.Equals(eSummaryVideoFormat.VGA);
            // The rank is the numeric value of the interpreted format, for example the value of NA
            // after a failed interpretation.
            VideoFormatRank = (int)_mVideoFormat;
        }

        /// <summary>
        /// Copies the source of the EDID unchanged.
        /// </summary>
        private void SetEDIDSource()
        {
            _mSource = _deviceEDID.EDIDSource;
        }

        /// <summary>
        /// Unreadable when the summary is missing or the width, height or refresh rate is zero.
        /// This must run after the setters for those three values.
        /// </summary>
        private void SetIsUnreadable()
        {
            if (_deviceEDID?.SummaryInfo == null || VerticalResolution == 0 || HorizontalResolution == 0 || RefreshRate == 0)
            {
                _mIsUnreadable = true;
            }
            else
            {
                _mIsUnreadable = false;
            }
        }

        /// <summary>
        /// Takes the EDID file name as the path and uses an empty string when there is none.
        /// </summary>
        private void SetEDIDFilePath()
        {
            try
            {
                _mFilePath = _deviceEDID?.Filename ?? string.Empty;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDFilePath exception for EDIDManager II", ex), Category.Information);
                _mFilePath = string.Empty;
            }
        }

        /// <summary>
        /// Reads the extension block count and uses 0 when the EDID is absent.
        /// </summary>
        private void SetEDIDExtentionCount()
        {
            try
            {
                _mExtensionBlockCount = _deviceEDID?.CountExtensionBlocks ?? 0;
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDExtentionCount exception for EDIDManager II", ex), Category.Information);
                _mExtensionBlockCount = 0;
            }
        }

        /// <summary>
        /// Adds up the short audio descriptors of all five lists in every audio data block, but
        /// only in the first CEA block. For example, one audio block with two LPCM descriptors and
        /// one code 2-8 descriptor gives 3.
        /// </summary>
        private void SetTotatDescriptors()
        {
            try
            {
                if (IsExtended &&
                    _deviceEDID?.Blocks?.CEA861Blocks != null &&
                    _deviceEDID.Blocks.CEA861Blocks.Any() &&
                    _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock != null)
                {
                    var audioData = _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock;
                    int desTotal = 0;
                    foreach (var ad in audioData)
                    {
                        if (ad.ShortAudioDescriptorsLPCM != null)
                            desTotal = desTotal + (ad.ShortAudioDescriptorsLPCM).Count();

                        if (ad.ShortAudioDescriptorsCode2To8 != null)
                            desTotal = desTotal + (ad.ShortAudioDescriptorsCode2To8).Count();

                        if (ad.ShortAudioDescriptorsCode9And13 != null)
                            desTotal = desTotal + (ad.ShortAudioDescriptorsCode9And13).Count();

                        if (ad.ShortAudioDescriptorsCode14 != null)
                            desTotal = desTotal + (ad.ShortAudioDescriptorsCode14).Count();

                        if (ad.ShortAudioDescriptorsCode15 != null)
                            desTotal = desTotal + (ad.ShortAudioDescriptorsCode15).Count();
                    }
                    _mTotatDescriptors = desTotal;
                }
                else
                {
                    _mTotatDescriptors = 0;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetTotatDescriptors exception for EDIDManager II", ex), Category.Information);
                _mTotatDescriptors = 0;
            }
        }

        /// <summary>
        /// Reads two channel counts from the first audio data block of the first CEA block: from
        /// the first LPCM descriptor and from the first code 2-8 descriptor. Separate try blocks
        /// let one fall back to 0 without resetting the other.
        /// </summary>
        private void SetDesciptorAudioChannel()
        {
            try
            {
                if (IsExtended && _deviceEDID?.Blocks?.CEA861Blocks != null && _deviceEDID.Blocks.CEA861Blocks.Any() &&
                    _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock != null &&
                    _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.Any() &&
                    _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.FirstOrDefault().ShortAudioDescriptorsLPCM != null &&
                    _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.FirstOrDefault().ShortAudioDescriptorsLPCM.Any())
                {
                    _mDesciptorOneAudioMaxChannel = _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.FirstOrDefault().ShortAudioDescriptorsLPCM[0].MaxChannel;
                }
                else
                {
                    _mDesciptorOneAudioMaxChannel = 0;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetDesciptorAudioChannel exception for EDIDManager II", ex), Category.Information);
                _mDesciptorOneAudioMaxChannel = 0;
            }

            try
            {
                if (IsExtended && _deviceEDID?.Blocks?.CEA861Blocks != null && _deviceEDID.Blocks.CEA861Blocks.Any() &&
                        _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock != null &&
                        _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.Any())
                {
                    var audioBlock = _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.FirstOrDefault().ShortAudioDescriptorsCode2To8;
                    if (audioBlock != null && audioBlock.Any())
                    {
                        _mDesciptorTwoAudioMaxChannel = _deviceEDID.Blocks.CEA861Blocks[0].Segments.CEAAudioDataBlock.FirstOrDefault().ShortAudioDescriptorsCode2To8[0].MaxChannel;
                    }
                    else
                    {
                        _mDesciptorTwoAudioMaxChannel = 0;
                    }
                }
                else
                {
                    _mDesciptorTwoAudioMaxChannel = 0;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetDesciptorAudioChannel exception for EDIDManager II", ex), Category.Information);
                _mDesciptorTwoAudioMaxChannel = 0;
            }

        }

        /// <summary>
        /// Interlaced only when the first base-block detailed descriptor reports interlaced mode.
        /// No descriptor means progressive.
        /// </summary>
        private void SetIsInterlaced()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments?.EDIDDetailedTimingDescriptors != null && _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors.Any() && _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0] != null && _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDDetailedTimingDescriptors[0].InterlacedMode == DetailedTimingDescriptorAttribute.INTERLACED_MODE)
                {
                    _mIsInterlaced = true;
                }
                else
                {
                    _mIsInterlaced = false;
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetIsInterlaced exception for EDIDManager II", ex), Category.Information);
                _mIsInterlaced = false;
            }

        }

        /// <summary>
        /// A short list of three-letter codes maps to display names; any other code is shown as it
        /// is. When the vendor data is missing, the "Fixed_NotApplicable" resource text is used.
        /// </summary>
        private void SetManufacturerName()
        {
            try
            {
                if (_deviceEDID?.Blocks?.EDIDVesaBlock?.Segments != null && _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID != null && _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID.ManufactureID != null)
                {
                    switch (_deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID.ManufactureID)
                    {
                        case "EXN":
                            _mManufactureName = "Lanterex";
                            break;
                        case "DEL":
                            _mManufactureName = "Dell";
                            break;
                        case "APP":
                            _mManufactureName = "Apple";
                            break;
                        case "KYK":
                            _mManufactureName = "Samsung";
                            break;
                        case "SHP":
                            _mManufactureName = "Sharp";
                            break;
                        case "HPC":
                            _mManufactureName = "HP";
                            break;
                        case "MDO":
                            _mManufactureName = "Panasonic";
                            break;
                        default:
                            _mManufactureName = _deviceEDID.Blocks.EDIDVesaBlock.Segments.EDIDVendorProductID.ManufactureID;
                            break;
                    }
                }
                else
                {
                    _mManufactureName = ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetManufacturerName exception for EDIDManager II", ex), Category.Information);
                _mManufactureName = ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
            }

        }

        /// <summary>
        /// The size is the buffer length, or 0 when the buffer is missing or empty. The stored
        /// buffer falls back to an empty array, so the byte comparison never reads a null array.
        /// </summary>
        private void SetEDIDBufferSize()
        {
            try
            {
                if (_deviceEDID?.EDIDBinBuffer != null && _deviceEDID.EDIDBinBuffer.Length != 0)
                {
                    _mEDIDBufferSize = _deviceEDID.EDIDBinBuffer.Length;
                }
                else
                {
                    _mEDIDBufferSize = 0;
                }
                // If an exception is thrown, the size and buffer keep their previous values; on
                // the first call these are 0 and null.
                _mEDIDBuffer = _deviceEDID?.EDIDBinBuffer ?? new byte[0];
            }
            catch (Exception ex)
            {
                LoggerInstance.WriteError(new Exception("EDIDFileVM SetEDIDBufferSize exception for EDIDManager II", ex), Category.Information);
            }
        }
        
        /// <summary>
        /// Byte comparison of two EDID buffers. Buffers of equal size must match byte for byte. For
        /// unequal sizes, the shorter buffer must match the start of the longer one, and every
        /// extra byte of the longer one must be zero. A null or empty-marked other object compares
        /// unequal.
        /// </summary>
        private bool IsEqual(IEDIDFileVM edid)
        {
            var latest = edid as EDIDFileVM;
            if (latest != null && !latest.IsNull && latest.EDIDBufferSize.Equals(EDIDBufferSize))
            {
                for(int count = 0; count < latest.EDIDBufferSize; count++)
                {
                    if (latest.EDIDBuffer[count] != EDIDBuffer[count])
                        return false;
                }
                return true;
            }
            else if (latest != null && !latest.IsNull)
            {
                // The larger and smaller buffers are chosen so that one prefix loop and one tail
                // loop cover every byte.
                BaseEDIDFileVM smallBuffer;
                BaseEDIDFileVM biggerBuffer;

                if (latest.EDIDBufferSize < EDIDBufferSize)
                {
                    smallBuffer = latest;
                    biggerBuffer = this;
                }
                else
                {
                    smallBuffer = this;
                    biggerBuffer = latest;
                }

                for (int count = 0; count < smallBuffer.EDIDBufferSize; count++)
                {
                    if (smallBuffer.EDIDBuffer[count] != biggerBuffer.EDIDBuffer[count])
                        return false;
                }

                // For example, a 128-byte EDID equals a 256-byte one whose first 128 bytes match
                // and whose last 128 bytes are all zero.
                for (int count = smallBuffer.EDIDBufferSize; count < biggerBuffer.EDIDBufferSize; count++)
                {
                    if (biggerBuffer.EDIDBuffer[count] != 0)
                        return false;
                }
                return true;
            }
            return false;
        }

        #region Overridden Methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns> True if specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Only another `EDIDFileVM` can compare equal; any other object, or null, gives false.
            var edId = obj as EDIDFileVM;
            return edId != null && IsEqual(edId);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Runs the base cleanup first, then drops the EDID and the cached content model. It clears
        /// and releases the established timings list; the other lists are left in place.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            _deviceEDID = null;
            _contentDTO = null;
            _mEstablishedTimings.Clear();
            _mEstablishedTimings = null;
        }

        #endregion
    }
}
