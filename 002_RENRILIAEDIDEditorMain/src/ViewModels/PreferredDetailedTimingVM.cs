/*
 * Presents one detailed timing descriptor both for editing and as report text. The pixel clock and
 * interlace flag are exposed as dirtyable parameter wrappers whose setters write straight back
 * into the descriptor. Horizontal and vertical child view models are built lazily over the same
 * descriptor. When a descriptor is present, the constructor registers all four for dirty tracking.
 * GenerateReportRowContent reads those wrappers and children to produce a fixed sequence of
 * labeled rows, turning counts, polarities and stereo modes into localized text. With a null
 * descriptor the display properties fall back to the not-applicable text and the child dictionary
 * is empty, so every per-orientation report row shows that text too.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;
    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

    public partial class PreferredDetailedTimingVM : DirtyableObserverVM, IPreferredDetailedTimingVM
    {
        /// <summary>
        /// The model being edited. It may be null, in which case nothing is registered for dirty
        /// tracking and display values read as not applicable.
        /// </summary>
        private readonly IDetailedTimingDescriptor _detailedTimingDescriptor;
        private readonly int _descriptorNumber;
        private readonly DTDLocation _dtdLocation;
        /// <summary>
        /// Sets the upper pixel clock limit and supplies the format name shown in the pixel clock
        /// validation message.
        /// </summary>
        private readonly DetailedVideoFormat _videoFormat;
        
        /// <summary>
        /// Created on the first read of PixelClock and reused afterwards, so the same wrapper
        /// instance stays registered for dirty tracking.
        /// </summary>
        private ParameterWrapperVM<string> _pixelClock;
        /// <summary>
        /// Cached horizontal and vertical child view models. This stays null while the descriptor
        /// is null, because an empty dictionary is returned instead.
        /// </summary>
        private IDictionary<Orientation, IDetailedTimingDescriptorVM> _timingDescriptors;
        private ParameterWrapperVM<bool> _isInterlaced;
        /// <summary>
        /// Each label is looked up on every access, so report text follows whatever ResourceLocator
        /// holds at that moment.
        /// </summary>
        private string ResolutionLabel => ResourceLocator.GetResourceString("Fixed_ResolutionLabel");
        private string PixelClockLabel => ResourceLocator.GetResourceString("Fixed_PixelClockLabel");
        private string RefreshModeLabel => ResourceLocator.GetResourceString("Fixed_RefreshModeLabel");
        private string HActiveTimeLabel => ResourceLocator.GetResourceString("Fixed_HActiveTimeLabel");
        private string HBlankingTimeLabel => ResourceLocator.GetResourceString("Fixed_HBlankingTimeLabel");
        private string HSyncOffsetLabel => ResourceLocator.GetResourceString("Fixed_HSyncOffsetLabel");
        private string HSyncPulseWidthLabel => ResourceLocator.GetResourceString("Fixed_HSyncPulseWidthLabel");
        private string HBorderLabel => ResourceLocator.GetResourceString("Fixed_HBorderLabel");
        private string HFrequencyLabel => ResourceLocator.GetResourceString("Fixed_HFrequencyLabel");
        private string HPolarityLabel => ResourceLocator.GetResourceString("Fixed_HPolarityLabel");
        private string HImageSizeLabel => ResourceLocator.GetResourceString("Fixed_HImageSizeLabel");
        private string VActiveTimeLabel => ResourceLocator.GetResourceString("Fixed_VActiveTimeLabel");
        private string VBlankingTimeLabel => ResourceLocator.GetResourceString("Fixed_VBlankingTimeLabel");
        private string VSyncOffsetLabel => ResourceLocator.GetResourceString("Fixed_VSyncOffsetLabel");
        private string VSyncPulseWidthLabel => ResourceLocator.GetResourceString("Fixed_VSyncPulseWidthLabel");
        private string VBorderLabel => ResourceLocator.GetResourceString("Fixed_VBorderLabel");
        private string VFrequencyLabel => ResourceLocator.GetResourceString("Fixed_VFrequencyLabel");
        private string VPolarityLabel => ResourceLocator.GetResourceString("Fixed_VPolarityLabel");
        private string VImageSizeLabel => ResourceLocator.GetResourceString("Fixed_VImageSizeLabel");
        private string NotApplicableDisplayText => ResourceLocator.GetResourceString("Fixed_NotApplicable");
        
        public PreferredDetailedTimingVM(IDetailedTimingDescriptor descriptor, int descriptorNumber, DTDLocation dtdLocation, 
            DetailedVideoFormat videoFormat)
        {
            _detailedTimingDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
            _dtdLocation = dtdLocation;
            _videoFormat = videoFormat;
            // Must be assigned before InitializeDirtyableCollection runs, because creating the
            // pixel clock wrapper there already reads resource strings for its validation message.
            ResourceLocator = ResourceLocatorDefault.Instance;
            
            InitializeDirtyableCollection();
        }

        /// <summary>
        /// Upper bound of the pixel clock validation range; the same number is also inserted into
        /// the validation error message.
        /// </summary>
        public float MaxSupportedPixelClock => DetailedTimingHelper.GetPixelClockLimit(_videoFormat);

        public ParameterWrapperVM<string> PixelClock
        {
            get
            {
                // The wrapper shows the clock with three decimals, so 148.5 becomes "148.500", and
                // writes edits back by parsing the text as a double. The rule accepts values from
                // 1 up to MaxSupportedPixelClock, and its message names the video format and both
                // limits.
                var pixelClock = _pixelClock ?? (_pixelClock = InitializeParameterWrapperVM(value => _detailedTimingDescriptor.PixelClock = double.Parse(value),
                    () => _detailedTimingDescriptor == null ? ResourceLocator.GetResourceString("Fixed_NotApplicable")
                        : _detailedTimingDescriptor.PixelClock.ToString("F3"),
                    CreateDoubleValidationRule(1, MaxSupportedPixelClock,
                        string.Format(ResourceLocator.GetResourceString("Fixed_PixelClockValidationError"),
                        StringDisplayHelper.GetVideoFormatDisplayText(_videoFormat), 1, MaxSupportedPixelClock))));
                // Runs on every read, not only on creation, so bindings on IsSavable are
                // re-evaluated whenever the pixel clock wrapper is fetched.
                RaisePropertyChanged(() => IsSavable);
                return pixelClock;
            }
        }

        /// <summary>
        /// Builds the range rule for the pixel clock wrapper, passing both limits and the message
        /// through unchanged.
        /// </summary>
        private static DoubleValidationRule CreateDoubleValidationRule(double minValue, double maxValue, string customMessage)
        {
            return new DoubleValidationRule(minValue, maxValue, customMessage);
        }
                    
        /// <summary>
        /// Summary text from StringDisplayHelper. The report does not use it; it uses
        /// CreateLocalizedRefreshMode, which builds its text from localized labels.
        /// </summary>
        public string RefreshMode => _detailedTimingDescriptor == null ? ResourceLocator.GetResourceString("Fixed_NotApplicable")
            : StringDisplayHelper.GetDisplayString(_detailedTimingDescriptor.RefreshMode);

        /// <summary>
        /// Joins the horizontal and vertical active counts and marks the vertical count with "i"
        /// when interlaced or "p" otherwise. It then appends the vertical frequency, formatted by
        /// StringDisplayHelper with Hz and two decimals. For 1920 by 1080 progressive the text
        /// starts "1920 x 1080p @".
        /// </summary>
        public string Resolution => _detailedTimingDescriptor == null
            ? ResourceLocator.GetResourceString("Fixed_NotApplicable")
            : string.Format("{0} x {1} @{2}",
                _detailedTimingDescriptor.ActiveTime[Orientation.Horizontal],
                _detailedTimingDescriptor.IsInterlaced
                    ? _detailedTimingDescriptor.ActiveTime[Orientation.Vertical] + "i"
                    : _detailedTimingDescriptor.ActiveTime[Orientation.Vertical] + "p",
                StringDisplayHelper.GetDisplayString(_detailedTimingDescriptor.Frequency[Orientation.Vertical], "Hz",
                    "F2", false, true));
                    
        /// <summary>
        /// With no descriptor, a new empty dictionary is returned on each call and nothing is
        /// cached. Otherwise both orientations are built once and the same instances are returned
        /// thereafter, which matters because those instances are the ones registered for dirty
        /// tracking.
        /// </summary>
        public IDictionary<Orientation, IDetailedTimingDescriptorVM> DetailedTimingDescriptors => _detailedTimingDescriptor == null ? new Dictionary<Orientation, IDetailedTimingDescriptorVM>() : (_timingDescriptors ?? (_timingDescriptors = new Dictionary<Orientation, IDetailedTimingDescriptorVM>
                {
                    {Orientation.Horizontal, new DetailedTimingDescriptorVM(_detailedTimingDescriptor, Orientation.Horizontal)},
                    {Orientation.Vertical, new DetailedTimingDescriptorVM(_detailedTimingDescriptor, Orientation.Vertical)}
                }));

        /// <summary>
        /// Unlike PixelClock, this wrapper carries no validation rule, and its getter reads the
        /// descriptor directly.
        /// </summary>
        public ParameterWrapperVM<bool> IsInterlaced => _isInterlaced ?? (_isInterlaced = InitializeParameterWrapperVM(value => _detailedTimingDescriptor.IsInterlaced = value,
            () => _detailedTimingDescriptor.IsInterlaced));

        /// <summary>
        /// Aliases DescriptorHeader as the report's first title row.
        /// </summary>
        private string SectionHeader => DescriptorHeader;
        
        /// <summary>
        /// Rows come out in a fixed order: header, resolution, pixel clock and refresh mode, a
        /// blank title as spacer, eight horizontal rows, another spacer, eight vertical rows and a
        /// closing spacer. Each orientation's rows check ContainsKey, so an empty dictionary yields
        /// the not-applicable text rather than a failed lookup.
        /// </summary>
        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // The pixel clock getter returns the not-applicable text when the descriptor is null.
            // That value is passed through as is, and only a real number gets the MHz unit added.
            var pixelClockOutput = (PixelClock.Value != NotApplicableDisplayText) ?
                StringDisplayHelper.
                GetDisplayString(PixelClock.Value, "MHz", 
                "F3", true, false) : PixelClock.Value;

            // Horizontal frequency is labeled in kHz and vertical in Hz, and image sizes get a
            // literal mm suffix. Count rows go through GetDisplayText to receive pixel or line
            // units.
            return new List<IReportRowVM>
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(ResolutionLabel, Resolution),
                new RowWith2ColumnsIndentedVM(PixelClockLabel, pixelClockOutput),
                new RowWith2ColumnsIndentedVM(RefreshModeLabel, CreateLocalizedRefreshMode()),
                new TitleIndentedVM(string.Empty),
                new RowWith2ColumnsIndentedVM(HActiveTimeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Value, Orientation.Horizontal) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HBlankingTimeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Horizontal].BlankingTime.Value, Orientation.Horizontal) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HSyncOffsetLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Horizontal].SyncOffset.Value, Orientation.Horizontal) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HSyncPulseWidthLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Horizontal].SyncPulseWidth.Value, Orientation.Horizontal) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HBorderLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Horizontal].Border.Value, Orientation.Horizontal) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HFrequencyLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? $"{DetailedTimingDescriptors[Orientation.Horizontal].Frequency.Value} {ResourceLocator.GetResourceString("Fixed_kHz")} " : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HPolarityLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? GetLocalizedPolarity(DetailedTimingDescriptors[Orientation.Horizontal].Polarity.Value) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(HImageSizeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Horizontal) ? $"{DetailedTimingDescriptors[Orientation.Horizontal].ImageSize} mm" : NotApplicableDisplayText),
                new TitleIndentedVM(string.Empty),
                new RowWith2ColumnsIndentedVM(VActiveTimeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Vertical].ActiveTime.Value, Orientation.Vertical) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VBlankingTimeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Vertical].BlankingTime.Value, Orientation.Vertical) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VSyncOffsetLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Vertical].SyncOffset.Value, Orientation.Vertical) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VSyncPulseWidthLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Vertical].SyncPulseWidth.Value, Orientation.Vertical) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VBorderLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetDisplayText(DetailedTimingDescriptors[Orientation.Vertical].Border.Value, Orientation.Vertical) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VFrequencyLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? $"{DetailedTimingDescriptors[Orientation.Vertical].Frequency.Value} {ResourceLocator.GetResourceString("Fixed_Hz")} " : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VPolarityLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? GetLocalizedPolarity(DetailedTimingDescriptors[Orientation.Vertical].Polarity.Value) : NotApplicableDisplayText),
                new RowWith2ColumnsIndentedVM(VImageSizeLabel, DetailedTimingDescriptors.ContainsKey(Orientation.Vertical) ? $"{DetailedTimingDescriptors[Orientation.Vertical].ImageSize} mm" : NotApplicableDisplayText),
                new TitleIndentedVM(string.Empty)
            };
        }

        /// <summary>
        /// Maps the two known polarities to localized words. Any other value yields an empty
        /// string, so that row shows a blank value.
        /// </summary>
        private string GetLocalizedPolarity(Polarity polarity)
        {
            switch (polarity)
            {
                case Polarity.Positive:
                    return ResourceLocator.GetResourceString("Fixed_Positive");
                case Polarity.Negative:
                    return ResourceLocator.GetResourceString("Fixed_Negative");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Text that is not an integer, including null or empty text, gives the not-applicable
        /// text. Otherwise the parsed number is followed by its unit, so "1920" horizontally gives
        /// 1920 plus the plural pixel label, and "1" vertically gives 1 plus the singular line
        /// label.
        /// </summary>
        private string GetDisplayText(string dataValue, Orientation orientation)
        {
            var intValue = 0;
            if (!int.TryParse(dataValue, out intValue))
            {
               return NotApplicableDisplayText;
            }

            string dataLabel = GetDataLabel(intValue, orientation);

            return $"{intValue} {dataLabel}";
        }

        /// <summary>
        /// Horizontal counts are in pixels; any other orientation is treated as lines.
        /// </summary>
        private string GetDataLabelPlural(Orientation orientation)
        {
            if (orientation.Equals(Orientation.Horizontal))
            {
                return ResourceLocator.GetResourceString("Fixed_PluralPixel");
            }
            return ResourceLocator.GetResourceString("Fixed_PluralLine");
        }

        /// <summary>
        /// Uses the same orientation split as the plural form.
        /// </summary>
        private string GetDataLabelSingular(Orientation orientation)
        {
            if (orientation.Equals(Orientation.Horizontal))
            {
                return ResourceLocator.GetResourceString("Fixed_SingularPixel");
            }
            return ResourceLocator.GetResourceString("Fixed_SingularLine");
        }

        /// <summary>
        /// Only exactly 1 takes the singular label; 0, negative numbers and all larger values take
        /// the plural.
        /// </summary>
        private string GetDataLabel(int dataValue, Orientation orientation)
        {
            if (dataValue != 1)
            {
                return GetDataLabelPlural(orientation);
            }
            return GetDataLabelSingular(orientation);
        }

        /// <summary>
        /// Adding the children and wrappers makes their edits count toward this object's dirty
        /// state. Reading DetailedTimingDescriptors and PixelClock here is what first creates them.
        /// The whole step is skipped for a null descriptor.
        /// </summary>
        private void InitializeDirtyableCollection()
        {
            if (_detailedTimingDescriptor != null)
            {
                Add(DetailedTimingDescriptors[Orientation.Horizontal]);
                Add(DetailedTimingDescriptors[Orientation.Vertical]);
                Add(PixelClock);
                Add(IsInterlaced);
            }
        }

        /// <summary>
        /// Shared setup for the string wrapper: it passes the wrapper through Disposable, marks it
        /// dirtyable and attaches the given rule to its validation rules.
        /// </summary>
        private ParameterWrapperVM<string> InitializeParameterWrapperVM(
            System.Action<string> setValueAction,
            System.Func<string> getValue, System.Windows.Controls.ValidationRule validationRule)
        {
            var parameterWrapperVM = Disposable(new ParameterWrapperVM<string>(setValueAction, getValue));
            parameterWrapperVM.IsDirtyable = true;
            parameterWrapperVM.Validation.Rules.Add(validationRule);
            return parameterWrapperVM;
        }

        /// <summary>
        /// Bool counterpart with the same setup but without any validation rule.
        /// </summary>
        private ParameterWrapperVM<bool> InitializeParameterWrapperVM(
            System.Action<bool> setValueAction,
            System.Func<bool> getValue)
        {
            var parameterWrapperVM = Disposable(new ParameterWrapperVM<bool>(setValueAction, getValue));
            parameterWrapperVM.IsDirtyable = true;
            return parameterWrapperVM;
        }

        /// <summary>
        /// Produces the interlace label and the stereo label joined by a comma and a space, for
        /// example the non-interlaced label followed by the no-stereo label.
        /// </summary>
        private string CreateLocalizedRefreshMode()
        {
            if (_detailedTimingDescriptor == null)
            {
                return NotApplicableDisplayText;
            }

            string interlaceLabel = _detailedTimingDescriptor.IsInterlaced
                ? ResourceLocator.GetResourceString("Fixed_Interlaced")
                : ResourceLocator.GetResourceString("Fixed_NonInterlaced");

            // A stereo mode not matched below leaves this empty, so the result ends with ", " and
            // nothing after it.
            string stereoLabel = string.Empty;
            switch (_detailedTimingDescriptor.StereoMode)
            {
                case StereoMode.NoStereo:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_NoStereo");
                    break;
                case StereoMode.FieldSequentialRightImage:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_FieldSequentialRightImage");
                    break;
                case StereoMode.FieldSequentialLeftImage:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_FieldSequentialLeftImage");
                    break;
                case StereoMode.TwoWayInterleavedRightImage:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_TwoWayInterleavedRightImage");
                    break;
                case StereoMode.TwoWayInterleavedLeftImage:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_TwoWayInterleavedLeftImage");
                    break;
                case StereoMode.FourWayInterleaved:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_FourWayInterleaved");
                    break;
                case StereoMode.SideBySideInterleaved:
                    stereoLabel = ResourceLocator.GetResourceString("Fixed_SideBySideInterleaved");
                    break;
            }

            return $"{interlaceLabel}, {stereoLabel}";
        }
    }
}
