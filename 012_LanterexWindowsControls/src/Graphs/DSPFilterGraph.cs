/*
 * Draws one or more equalizer filter responses on a scaled graph and turns drags on the template's
 * grabbers and sliders into filter parameter values. OnApplyTemplate finds the named template
 * parts and wires their mouse events. Dependency property callbacks then send each change one of
 * two ways. Parameter changes redraw only the selected filter's curve. Bound changes rebuild the
 * CurveFilterCalculator and then run the full UpdateAll pass. UpdateAll places the sliders and
 * sets control visibility, builds a CanvasFilterTransformer from the current canvas size, and then
 * positions labels, grabbers and curves. Every step that works in canvas pixels depends on that
 * transformer, so it must be rebuilt before any of them run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lanterex.Windows.Controls.Graphs.CanvasTransformer;
using Lanterex.Windows.Controls.Graphs.CurveCalculator;
using Lanterex.Windows.Resources.Properties;

namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// A graph control that keeps two sets of state in step. One is the bindable filter parameters,
    /// held in physical units as dependency properties. The other is the template's child controls,
    /// which work in the calculator's normalized frequency space or in canvas pixels. The
    /// attributes below name the parts that OnApplyTemplate looks up. A part that is not found is
    /// left null, and most update methods check for null before touching it.
    /// </summary>
    [TemplatePart(Name = "PART_GraphCanvas", Type = typeof(DSPFilterGraphCanvas))]
    [TemplatePart(Name = "PART_LeftGrabber", Type = typeof(DSPHorizontalGrabber))]
    [TemplatePart(Name = "PART_RightGrabber", Type = typeof(DSPHorizontalGrabber))]
    [TemplatePart(Name = "PART_GainGrabber", Type = typeof(DSPVerticalGrabber))]
    [TemplatePart(Name = "PART_TrebleGainSlider", Type = typeof(DSPFilterVerticalSlider))]
    [TemplatePart(Name = "PART_BassGainSlider", Type = typeof(DSPFilterVerticalSlider))]
    [TemplatePart(Name = "PART_LoudnessGainSlider", Type = typeof(DSPFilterVerticalSlider))]
    [TemplatePart(Name = "PART_ComboSlider", Type = typeof(DSPFilterComboSlider))]
    [TemplatePart(Name = "PART_LabelFrequency100", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelFrequency1K", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelFrequency10K", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelLevel20", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelLevel10", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelLevel0", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelLevelN10", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_LabelLevelN20", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_SlidersPanelHolder", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_FirstGrid", Type = typeof(Grid))]
    public class DSPFilterGraph : DSPGraphBase
    {
        #region Private-Members

        // These fields store the normalized locations where vertical lines and frequency labels are drawn on the filter graph.
        private double Frequency20 = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(20);
        /// <summary>
        /// Computed once per instance when the field initializers run. OnApplyTemplate copies these
        /// values to the canvas, and UpdateLabelLocations passes them through Trans to get the left
        /// margins of the frequency labels.
        /// </summary>
        private double Frequency100 = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(100);
        private double Frequency1K = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(1000);
        private double Frequency10K = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(10000);

        /// <summary>
        /// Recomputed on every read from the current FrequencyValue, so it always follows the bound
        /// property with no cached copy to keep in sync. The Max and Min variants below work the
        /// same way from FrequencyMax and FrequencyMin.
        /// </summary>
        internal double NormalizedFrequencyValue
        {
            get { return CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(this.FrequencyValue); }
        }

        internal double NormalizedFrequencyMax
        {
            get { return CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(this.FrequencyMax); }
        }

        internal double NormalizedFrequencyMin
        {
            get { return CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(this.FrequencyMin); }
        }

        // When horizontal grabbers are moved, their location is converted to Q value. These members store the grabber bounds and gain.
        // These values are used in methods that update horizontal grabbers location.
        private double GrabberGainValue;
        /// <summary>
        /// UpdateQChildControlValues writes these, in normalized frequency units, whenever the
        /// calculator returns grabber points. UpdateQChildControlLocations reads them to size and
        /// place the Q grabber tracks. If a calculator call returns an empty list, the previous
        /// values stay in place.
        /// </summary>
        private double LeftGrabberMax;
        private double RightGrabberMax;
        private double LeftGrabberMin;
        private double RightGrabberMin;

        // To perform mathematical computations required to convert locations to physical values and vice-veras,
        // this utility object is instantiated.
        private CanvasFilterTransformer _trans;
        /// <summary>
        /// Converts calculator coordinates to canvas pixels. It stays null until UpdateAll first
        /// runs with a GraphCanvas present. Each refresh replaces it with a new instance sized to
        /// the current canvas, and every method that reads it checks for null first.
        /// </summary>
        internal CanvasFilterTransformer Trans
        {
            get { return this._trans; }
            set { this._trans = value; }
        }

        // CurveCalculator computes all filter values for drawing curve.
        private CurveFilterCalculator _CurveCalculator = new CurveFilterCalculator();
        /// <summary>
        /// Starts as a parameterless instance. UpdateCurveCalculator replaces it whenever a
        /// frequency, level or Q bound changes, so any setting made on the old instance (such as
        /// the GainMax and GainMin set in OnApplyTemplate) is superseded by the new one's
        /// constructor arguments.
        /// </summary>
        internal CurveFilterCalculator CurveCalculator
        {
            get { return this._CurveCalculator; }
            set { this._CurveCalculator = value; }
        }

        /// <summary>
        /// The frequency slider
        /// </summary> 
        private DSPFilterSingleSlider _singleSlider;
        internal DSPFilterSingleSlider SingleSlider
        {
            get { return this._singleSlider; }
            // Detaches the handler from the previous slider before taking the new one. A
            // re-applied template therefore leaves no stale part feeding FrequencyValue, and the
            // handler is never attached twice.
            set
            {
                if (this._singleSlider != null)
                {
                    this._singleSlider.MouseMove -= this.singleSlider_MouseMove;
                }

                this._singleSlider = value;
                if (this._singleSlider != null)
                {
                    this._singleSlider.MouseMove += this.singleSlider_MouseMove;
                }
            }
        }
        private DSPFilterComboSlider _comboSlider;
        /// <summary>
        /// Only stored here. Its visibility and line visibility are driven by
        /// UpdateFrequencyChildControlVisibility and UpdateFreqSliderGraphPostion, and no events
        /// are attached to it.
        /// </summary>
        internal DSPFilterComboSlider ComboSlider
        {
            get { return this._comboSlider; }
            set
            {
                this._comboSlider = value;
            }
        }

        /// <summary>
        /// The division grids for graph.
        /// </summary>
        private DSPFilterGraphCanvas _graphCanvas;
        internal DSPFilterGraphCanvas GraphCanvas
        {
            get { return this._graphCanvas; }
            // Subscribes to the canvas's size event, which drives a full UpdateAll on resize. The
            // old canvas is unsubscribed first so that a replaced template part stops triggering
            // redraws.
            set
            {
                if (this._graphCanvas != null)
                {
                    this.GraphCanvas.GraphCanvasSizeChanged -= this.graphCanvas_GraphCanvasSizeChanged;
                }

                this._graphCanvas = value;
                if (this._graphCanvas != null)
                {
                    this.GraphCanvas.GraphCanvasSizeChanged += this.graphCanvas_GraphCanvasSizeChanged;
                }
            }
        }

        private Grid _placeHolderGrid;
        internal Grid PlaceHolderGrid
        {
            get { return this._placeHolderGrid; }
            set { this._placeHolderGrid = value; }
        }

        private StackPanel _slidersPanel;
        internal StackPanel SlidersPanel
        {
            get { return this._slidersPanel; }
            set { this._slidersPanel = value; }
        }
        /// <summary>
        /// The left grab of Q grabbers
        /// </summary>
        private DSPHorizontalGrabber _leftGrab;
        internal DSPHorizontalGrabber LeftGrab
        {
            get { return this._leftGrab; }
            // Hooks both events. MouseMove updates QValue live during a drag, and the button-up
            // handler catches a release whose final position was not yet applied. The old grabber
            // is unhooked first so handlers never stack.
            set
            {
                if (this._leftGrab != null)
                {
                    this._leftGrab.MouseMove -= this.leftGrab_MouseMove;
                    this._leftGrab.PreviewMouseLeftButtonUp -= this.leftGrab_PreviewMouseLeftButtonUp;
                }
                this._leftGrab = value;
                if (this._leftGrab != null)
                {
                    this._leftGrab.MouseMove += this.leftGrab_MouseMove;
                    this._leftGrab.PreviewMouseLeftButtonUp += this.leftGrab_PreviewMouseLeftButtonUp;
                }
            }
        }

        /// <summary>
        /// The right grab of Q grabbers
        /// </summary>
        private DSPHorizontalGrabber _rightGrab;
        internal DSPHorizontalGrabber RightGrab
        {
            get { return this._rightGrab; }
            // Mirrors LeftGrab: the right grabber drives the same UpdateQValue path, with
            // eGrabberType.Right so the calculator measures the bandwidth from the upper side.
            set
            {
                if (this._rightGrab != null)
                {
                    this._rightGrab.MouseMove -= this.rightGrab_MouseMove;
                    this._rightGrab.PreviewMouseLeftButtonUp -= this.rightGrab_PreviewMouseLeftButtonUp;
                }
                this._rightGrab = value;
                if (this._rightGrab != null)
                {
                    this._rightGrab.MouseMove += this.rightGrab_MouseMove;
                    this._rightGrab.PreviewMouseLeftButtonUp += this.rightGrab_PreviewMouseLeftButtonUp;
                }
            }
        }

        /// <summary>
        /// The gain grab
        /// </summary>
        private DSPVerticalGrabber _gainGrab;
        /// <summary>
        /// No mouse handler is attached to the gain grabber here. This class only sets its
        /// visibility, horizontal alignment, margin and thumb style.
        /// </summary>
        internal DSPVerticalGrabber GainGrab
        {
            get { return this._gainGrab; }
            set { this._gainGrab = value; }
        }

        /// <summary>
        /// The treble gain slider
        /// </summary>
        private DSPFilterVerticalSlider _trebleGainSlider;
        internal DSPFilterVerticalSlider TrebleGainSlider
        {
            get { return this._trebleGainSlider; }
            set { this._trebleGainSlider = value; }
        }

        /// <summary>
        /// The bass gain slider
        /// </summary>
        private DSPFilterVerticalSlider _bassGainSlider;
        internal DSPFilterVerticalSlider BassGainSlider
        {
            get { return this._bassGainSlider; }
            set { this._bassGainSlider = value; }
        }

        /// <summary>
        /// The loudness gain slider
        /// </summary>
        private DSPFilterVerticalSlider _loundessGainSlider;
        internal DSPFilterVerticalSlider LoudnessGainSlider
        {
            get { return this._loundessGainSlider; }
            set { this._loundessGainSlider = value; }
        }

        private DSPFilterComboSlider _frequencySilders;
        internal DSPFilterComboSlider FrequencySilders
        {
            get { return this._frequencySilders; }
            set { this._frequencySilders = value; }
        }

        private TextBlock _lblFreq20;
        protected TextBlock LabelFrequency20
        {
            get { return this._lblFreq20; }
            set { this._lblFreq20 = value; }
        }

        private TextBlock _lblFreq100;
        protected TextBlock LabelFrequency100
        {
            get { return this._lblFreq100; }
            set { this._lblFreq100 = value; }
        }

        private TextBlock _lblFreq1K;
        protected TextBlock LabelFrequency1K
        {
            get { return this._lblFreq1K; }
            set { this._lblFreq1K = value; }
        }

        private TextBlock _lblFreq10K;
        protected TextBlock LabelFrequency10K
        {
            get { return this._lblFreq10K; }
            set { this._lblFreq10K = value; }
        }

        private TextBlock _lblLvl20;
        protected TextBlock LabelLevel20
        {
            get { return this._lblLvl20; }
            set { this._lblLvl20 = value; }
        }

        private TextBlock _lblLvl10;
        protected TextBlock LabelLevel10
        {
            get { return this._lblLvl10; }
            set { this._lblLvl10 = value; }
        }

        private TextBlock _lblLvl0;
        protected TextBlock LabelLevel0
        {
            get { return this._lblLvl0; }
            set { this._lblLvl0 = value; }
        }

        private TextBlock _lblLvlN10;
        protected TextBlock LabelLevelN10
        {
            get { return this._lblLvlN10; }
            set { this._lblLvlN10 = value; }
        }

        private TextBlock _lblLvlN20;
        protected TextBlock LabelLevelN20
        {
            get { return this._lblLvlN20; }
            set { this._lblLvlN20 = value; }
        }

        private Grid _lblFrqGrid;
        protected Grid LabelFrequencyGrid
        {
            get { return this._lblFrqGrid; }
            set { this._lblFrqGrid = value; }
        }

        private Grid _lblLvlGrid;
        protected Grid LabelLevelGrid
        {
            get { return this._lblLvlGrid; }
            set { this._lblLvlGrid = value; }
        }
        #endregion Private-Members

        #region Public-Properties
        /// <summary>
        /// IsSlidersonTopProperty
        /// </summary>
        public static readonly DependencyProperty IsSlidersonTopProperty =
            DependencyProperty.Register("IsSlidersonTop", typeof(bool), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((bool)false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnIsSlidersonTopValueChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether the sliders are shown above the graph.
        /// </summary>
        public bool IsSlidersonTop
        {
            // The property callback does nothing, so a new value only takes effect the next time
            // UpdateAll runs UpdateFreqSliderGraphPostion. That call also changes how
            // UpdateLabelLocations spaces the level labels.
            get { return (bool)GetValue(IsSlidersonTopProperty); }
            set { SetValue(IsSlidersonTopProperty, value); }
        }

        /// <summary>
        /// CompositeCurveThickness
        /// </summary>
        public static readonly DependencyProperty CompositeCurveThicknessProperty =
            DependencyProperty.Register("CompositeCurveThickness", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)1.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// There is no change callback, so the thickness is only read where the template binds to
        /// it. The constructor sets it to 4 as a local value, which takes precedence over the
        /// registered default of 1.0.
        /// </summary>
        public double CompositeCurveThickness
        {
            get { return (double)GetValue(CompositeCurveThicknessProperty); }
            set { SetValue(CompositeCurveThicknessProperty, value); }
        }

        /// <summary>
        /// CompositeCurveBackground
        /// </summary>
        public static readonly DependencyProperty CompositeCurveBackgroundProperty =
            DependencyProperty.Register("CompositeCurveBackground", typeof(Brush), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(new SolidColorBrush(System.Windows.Media.Color.FromRgb(242, 128, 87)),
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The metadata default is a single brush object, shared by every instance that does not
        /// assign its own brush.
        /// </summary>
        public Brush CompositeCurveBackground
        {
            get { return (Brush)GetValue(CompositeCurveBackgroundProperty); }
            set { SetValue(CompositeCurveBackgroundProperty, value); }
        }

        /// <summary>
        /// Bass thumb style
        /// </summary>
        public static readonly DependencyProperty BassThumbStyleProperty =
            DependencyProperty.Register("BassThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnBassThumbStyleChanged)));

        /// <summary>
        /// Gets or sets the bass thumb style for grabber.
        /// </summary>
        /// <value>
        /// The bass thumb style for grabber.
        /// </value>
        public Style BassThumbStyle
        {
            get { return (Style)GetValue(BassThumbStyleProperty); }
            set { SetValue(BassThumbStyleProperty, value); }
        }

        /// <summary>
        /// LoudnessThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty LoudnessThumbStyleProperty =
            DependencyProperty.Register("LoudnessThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnLoudnessThumbStyleChanged)));

        /// <summary>
        /// Gets or sets the loudness thumb style for grabber.
        /// </summary>
        /// <value>
        /// The loudness thumb style for grabber.
        /// </value>
        public Style LoudnessThumbStyle
        {
            get { return (Style)GetValue(LoudnessThumbStyleProperty); }
            set { SetValue(LoudnessThumbStyleProperty, value); }
        }

        /// <summary>
        /// TrebleThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty TrebleThumbStyleProperty =
            DependencyProperty.Register("TrebleThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnTrebleThumbStyleChanged)));
        /// <summary>
        /// Gets or sets the treble thumb style for grabber.
        /// </summary>
        /// <value>
        /// The treble thumb style for grabber.
        /// </value>
        public Style TrebleThumbStyle
        {
            get { return (Style)GetValue(TrebleThumbStyleProperty); }
            set { SetValue(TrebleThumbStyleProperty, value); }
        }

        /// <summary>
        /// FrequencyThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty FrequencyThumbStyleProperty =
            DependencyProperty.Register("FrequencyThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Gets or sets the frequency thumb style for grabber.
        /// </summary>
        /// <value>
        /// The frequency thumb style for grabber.
        /// </value>
        public Style FrequencyThumbStyle
        {
            get { return (Style)GetValue(FrequencyThumbStyleProperty); }
            set { SetValue(FrequencyThumbStyleProperty, value); }
        }

        /// <summary>
        /// QGrabberRightThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty QGrabberRightThumbStyleProperty =
            DependencyProperty.Register("QGrabberRightThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnQGrabberRightThumbStyleChanged)));
        /// <summary>
        /// Gets or sets the Q grabber right thumb style for grabber.
        /// </summary>
        /// <value>
        /// The Q grabber right thumb style for grabber.
        /// </value>
        public Style QGrabberRightThumbStyle
        {
            get { return (Style)GetValue(QGrabberRightThumbStyleProperty); }
            set { SetValue(QGrabberRightThumbStyleProperty, value); }
        }

        /// <summary>
        /// QGrabberLeftThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty QGrabberLeftThumbStyleProperty =
            DependencyProperty.Register("QGrabberLeftThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnQGrabberLeftThumbStyleChanged)));
        /// <summary>
        /// Gets or sets the Q grabber left thumb style for grabber.
        /// </summary>
        /// <value>
        /// The Q grabber left thumb style for grabber.
        /// </value>
        public Style QGrabberLeftThumbStyle
        {
            get { return (Style)GetValue(QGrabberLeftThumbStyleProperty); }
            set { SetValue(QGrabberLeftThumbStyleProperty, value); }
        }

        /// <summary>
        /// GainGrabberThumbStyleProperty
        /// </summary>
        public static readonly DependencyProperty GainGrabberThumbStyleProperty =
            DependencyProperty.Register("GainGrabberThumbStyle", typeof(Style), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnGainGrabberThumbStyleChanged)));
        /// <summary>
        /// Gets or sets the gain grabber thumb style for grabber.
        /// </summary>
        /// <value>
        /// The gain grabber thumb style for grabber.
        /// </value>
        public Style GainGrabberThumbStyle
        {
            get { return (Style)GetValue(GainGrabberThumbStyleProperty); }
            set { SetValue(GainGrabberThumbStyleProperty, value); }
        }

        /// <summary>
        /// FiltersProperty
        /// </summary>
        public static readonly DependencyProperty FiltersProperty =
            DependencyProperty.Register("Filters", typeof(IEnumerable), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnFiltersValueChanged)));

        /// <summary>
        /// Gets or sets the filters.
        /// </summary>
        /// <value>
        /// The filters.
        /// </value>
        public IEnumerable Filters
        {
            // Each item is enumerated as IFilterGraph, both for the per-filter curves and for the
            // composite curve. If the collection implements INotifyCollectionChanged, adding or
            // removing items triggers a full UpdateAll through OnFilterCollectionChanged.
            get { return (IEnumerable)GetValue(FiltersProperty); }
            set { SetValue(FiltersProperty, value); }
        }

        /// <summary>
        /// SelectedFilterProperty
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(IFilterGraph), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSelectedFilterValueChanged)));
        /// <summary>
        /// Gets or sets the selected filter.
        /// </summary>
        /// <value>
        /// The selected filter.
        /// </value>
        public IFilterGraph SelectedFilter
        {
            // The selected filter's curve is drawn from this control's own parameter properties
            // (FrequencyValue, LevelValue, QValue and so on), not from the object's fields. Those
            // properties are expected to mirror the selected filter. The object itself is used
            // only as the curve's owner and to skip it among the other filters.
            get { return (IFilterGraph)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        /// <summary>
        /// FilterTypeProperty
        /// </summary>
        public static readonly DependencyProperty FilterTypeProperty =
            DependencyProperty.Register("FilterType",
                typeof(eFilterType),
                typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata(
                    eFilterType.LowPass,
                    FrameworkPropertyMetadataOptions.None,
                    OnFilterTypeChanged
                )
            );
        /// <summary>
        /// Gets or sets the type of the filter.
        /// </summary>
        /// <value>
        /// The type of the filter.
        /// </value>
        public eFilterType FilterType
        {
            // Defaults to LowPass and is registered with no two-way binding option, unlike the
            // parameter properties. A change updates control visibility first and then redraws the
            // parameters.
            get { return (eFilterType)GetValue(FilterTypeProperty); }
            set { SetValue(FilterTypeProperty, value); }
        }

        /// <summary>
        /// IsBypassedProperty
        /// </summary>
        public static readonly DependencyProperty IsBypassedProperty =
            DependencyProperty.Register("IsBypassed", typeof(bool), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((bool)false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnIsBypassedValueChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is bypassed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is bypassed; otherwise, <c>false</c>.
        /// </value>
        public bool IsBypassed
        {
            // Changing it only triggers a redraw of the selected curve, because
            // AddSelectedFilterCurve does not read this value. The bypass state that reaches the
            // calculator comes from each filter's own IsBypassed in AddCompositeCurve.
            get { return (bool)GetValue(IsBypassedProperty); }
            set { SetValue(IsBypassedProperty, value); }
        }

        /// <summary>
        /// FrequencyValueProperty
        /// </summary>
        public static readonly DependencyProperty FrequencyValueProperty =
            DependencyProperty.Register("FrequencyValue", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnFrequencyValueChanged)));
        /// <summary>
        /// Gets or sets the frequency value.
        /// </summary>
        /// <value>
        /// The frequency value.
        /// </value>
        public double FrequencyValue
        {
            // Held in physical units. Every child control receives it through
            // ConvertFrequencyPhysicalToNormalized, and the single slider writes back through
            // ConvertFrequencyNormalizedToPhysical, so this property is the only copy kept in
            // physical units.
            get { return (double)GetValue(FrequencyValueProperty); }
            set { SetValue(FrequencyValueProperty, value); }
        }

        /// <summary>
        /// LevelValueProperty
        /// </summary>
        public static readonly DependencyProperty LevelValueProperty =
            DependencyProperty.Register("LevelValue", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnLevelValueChanged)));

        /// <summary>
        /// Gets or sets the level value.
        /// </summary>
        /// <value>
        /// The level value.
        /// </value>
        public double LevelValue
        {
            get { return (double)GetValue(LevelValueProperty); }
            set { SetValue(LevelValueProperty, value); }
        }

        /// <summary>
        /// CombinedGainValueProperty
        /// </summary>
        public static readonly DependencyProperty CombinedGainValueProperty =
            DependencyProperty.Register("CombinedGainValue", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnCombinedGainValueChanged)));
        /// <summary>
        /// Gets or sets the combined gain value.
        /// </summary>
        /// <value>
        /// The combined gain value.
        /// </value>
        public double CombinedGainValue
        {
            // Read only when FilterType is Loudness, where it is the sole input to the loudness
            // curve. For every other type, a change just triggers a redraw that does not use it.
            get { return (double)GetValue(CombinedGainValueProperty); }
            set { SetValue(CombinedGainValueProperty, value); }
        }

        /// <summary>
        /// SlopeValueProperty
        /// </summary>
        public static readonly DependencyProperty SlopeValueProperty =
            DependencyProperty.Register("SlopeValue", typeof(eSlope), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((eSlope)(eSlope._6),
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSlopeValueChanged)));

        /// <summary>
        /// Gets or sets the slope value.
        /// </summary>
        /// <value>
        /// The slope value.
        /// </value>
        public eSlope SlopeValue
        {
            // Passed as the order or slope argument to the bass, treble, high-pass and low-pass
            // curve calls, and ignored by the parametric, notch and loudness paths.
            get { return (eSlope)GetValue(SlopeValueProperty); }
            set { SetValue(SlopeValueProperty, value); }
        }

        /// <summary>
        /// QValueProperty.
        /// </summary>
        public static readonly DependencyProperty QValueProperty =
            DependencyProperty.Register("QValue", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)1.0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnQValueChanged)));

        /// <summary>
        /// Gets or sets the Q value.
        /// </summary>
        /// <value>
        /// The Q value.
        /// </value>
        public double QValue
        {
            // Bindings receive it rounded to three decimals whenever a Q grabber moves, because
            // UpdateQValue rounds before assigning. A change redraws the selected curve and
            // repositions the Q grabbers.
            get { return (double)GetValue(QValueProperty); }
            set { SetValue(QValueProperty, value); }
        }

        /// <summary>
        /// LevelMaxProperty
        /// </summary>
        public static readonly DependencyProperty LevelMaxProperty =
            DependencyProperty.Register("LevelMax", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnLevelMaxValueChanged)));

        /// <summary>
        /// Gets or sets the level max.
        /// </summary>
        /// <value>
        /// The level max.
        /// </value>
        public double LevelMax
        {
            // LevelMax and LevelMin both default to 0. That gives a range of 0, and
            // UpdateLabelLocations skips level labels entirely in that case. A change rebuilds the
            // calculator, and for LevelMax also repositions the labels once more.
            get { return (double)GetValue(LevelMaxProperty); }
            set { SetValue(LevelMaxProperty, value); }
        }

        /// <summary>
        /// LevelMinProperty
        /// </summary>
        public static readonly DependencyProperty LevelMinProperty =
            DependencyProperty.Register("LevelMin", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnLevelMinValueChanged)));

        /// <summary>
        /// Gets or sets the level min.
        /// </summary>
        /// <value>
        /// The level min.
        /// </value>
        public double LevelMin
        {
            get { return (double)GetValue(LevelMinProperty); }
            set { SetValue(LevelMinProperty, value); }
        }

        /// <summary>
        /// CombinedGainMaxProperty
        /// </summary>
        public static readonly DependencyProperty CombinedGainMaxProperty =
            DependencyProperty.Register("CombinedGainMax", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None));
        /// <summary>
        /// Registered with no change callback and never read by this class. Setting it has no
        /// effect on the drawn graph here.
        /// </summary>
        public double CombinedGainMax
        {
            get { return (double)GetValue(CombinedGainMaxProperty); }
            set { SetValue(CombinedGainMaxProperty, value); }
        }

        /// <summary>
        /// CombinedGainMinProperty
        /// </summary>
        public static readonly DependencyProperty CombinedGainMinProperty =
            DependencyProperty.Register("CombinedGainMin", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None));

        public double CombinedGainMin
        {
            get { return (double)GetValue(CombinedGainMinProperty); }
            set { SetValue(CombinedGainMinProperty, value); }
        }

        /// <summary>
        /// FrequencyMinProperty
        /// </summary>
        public static readonly DependencyProperty FrequencyMinProperty =
            DependencyProperty.Register("FrequencyMin", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnFrequencyMinValueChanged)));
        /// <summary>
        /// Gets or sets the frequency min.
        /// </summary>
        /// <value>
        /// The frequency min.
        /// </value>
        public double FrequencyMin
        {
            // Frequency bounds are given in physical units. They feed both the calculator
            // constructor and the normalized Minimum and Maximum pushed to the single slider and
            // the canvas.
            get { return (double)GetValue(FrequencyMinProperty); }
            set { SetValue(FrequencyMinProperty, value); }
        }

        /// <summary>
        /// FrequencyMaxProperty
        /// </summary>
        public static readonly DependencyProperty FrequencyMaxProperty =
            DependencyProperty.Register("FrequencyMax", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnFrequencyMaxValueChanged)));
        /// <summary>
        /// Gets or sets the frequency max.
        /// </summary>
        /// <value>
        /// The frequency max.
        /// </value>
        public double FrequencyMax
        {
            get { return (double)GetValue(FrequencyMaxProperty); }
            set { SetValue(FrequencyMaxProperty, value); }
        }

        /// <summary>
        /// QMinProperty
        /// </summary>
        public static readonly DependencyProperty QMinProperty =
            DependencyProperty.Register("QMin", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnQMaxValueChanged)));

        /// <summary>
        /// Gets or sets the Q min.
        /// </summary>
        /// <value>
        /// The Q min.
        /// </value>
        public double QMin
        {
            // QMin and QMax both default to 0, and UpdateQValue clamps into that range. Until they
            // are set, every grabber drag yields a QValue of 0. Either bound's change reaches
            // HandleBounderyValueChange, which rebuilds the calculator and runs UpdateAll.
            get { return (double)GetValue(QMinProperty); }
            set { SetValue(QMinProperty, value); }
        }

        /// <summary>
        /// QMaxProperty
        /// </summary>
        public static readonly DependencyProperty QMaxProperty =
            DependencyProperty.Register("QMax", typeof(double), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((double)0.0,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnQMinValueChanged)));

        /// <summary>
        /// Gets or sets the Q max.
        /// </summary>
        /// <value>
        /// The Q max.
        /// </value>
        public double QMax
        {
            get { return (double)GetValue(QMaxProperty); }
            set { SetValue(QMaxProperty, value); }
        }

        /// <summary>
        /// ShowAllFilterProperty
        /// </summary>
        public static readonly DependencyProperty ShowAllFiltersProperty =
            DependencyProperty.Register("ShowAllFilters", typeof(bool), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((bool)false,
                    FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnShowAllFiltersValueChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether [show all filter].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show all filter]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowAllFilters
        {
            // When true, curves for the non-selected filters are drawn as well as the selected
            // one. A change forces a full UpdateAll, so those curves are recomputed from the
            // filters rather than reused from the canvas.
            get { return (bool)GetValue(ShowAllFiltersProperty); }
            set { SetValue(ShowAllFiltersProperty, value); }
        }

        /// <summary>
        /// SlidersPanelVisibleProperty
        /// </summary> 
        public static readonly DependencyProperty SlidersPanelVisibleProperty =
            DependencyProperty.Register("SlidersPanelVisible", typeof(bool), typeof(DSPFilterGraph),
                new FrameworkPropertyMetadata((bool)true,
                    FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// SlidersPanelVisible
        /// </summary> 
        public bool SlidersPanelVisible
        {
            // There is no change callback. The panel's Visibility is only reapplied when UpdateAll
            // runs UpdateFreqSliderGraphPostion.
            get { return (bool)GetValue(SlidersPanelVisibleProperty); }
            set { SetValue(SlidersPanelVisibleProperty, value); }
        }
        #endregion Public-Properties

        #region Public-Constructors

        /// <summary>
        /// static constructor
        /// </summary>
        static DSPFilterGraph()
        {
            // Points the default style key at this type, so WPF looks up the control template by
            // this type's theme style. OnApplyTemplate then pulls the named parts from that
            // template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterGraph), new FrameworkPropertyMetadata(typeof(DSPFilterGraph)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DSPFilterGraph"/> class.
        /// </summary>
        public DSPFilterGraph()
        {
            // Axis captions come from the resource service under fixed keys. The thickness is set
            // here as a local value, so a style setter for CompositeCurveThickness would not
            // override it.
            this.HorizontalLabel = ResourceManagerService.Instance.GetResourceString("Fixed_Frequency");
            this.VerticalLabel = ResourceManagerService.Instance.GetResourceString("Fixed_Level");
            this.CompositeCurveThickness = 4;
        }

        #endregion Public-Constructors

        #region Public-Methods

        #region override

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Runs on every template application. Each property setter below unhooks events from
            // the previous part before hooking the new one, so repeated calls leave exactly one
            // set of handlers.
            base.OnApplyTemplate();

            // The canvas is fetched first because its setter subscribes to size changes. Every
            // later layout step (grid locations, Trans, labels and curves) also requires it.
            this.GraphCanvas = this.GetTemplateChild("PART_GraphCanvas") as DSPFilterGraphCanvas;

            this.ComboSlider = this.GetTemplateChild("PART_ComboSlider") as DSPFilterComboSlider;
            this.SingleSlider = this.GetTemplateChild("PART_SingleSlider") as DSPFilterSingleSlider;

            // Assigning through the properties rather than the fields attaches the MouseMove and
            // button-up handlers that turn grabber drags into QValue updates.
            this.LeftGrab = this.GetTemplateChild("PART_LeftGrabber") as DSPHorizontalGrabber;
            this.RightGrab = this.GetTemplateChild("PART_RightGrabber") as DSPHorizontalGrabber;
            this.GainGrab = this.GetTemplateChild("PART_GainGrabber") as DSPVerticalGrabber;

            this.TrebleGainSlider = this.GetTemplateChild("PART_TrebleGainSlider") as DSPFilterVerticalSlider;
            this.BassGainSlider = this.GetTemplateChild("PART_BassGainSlider") as DSPFilterVerticalSlider;
            this.LoudnessGainSlider = this.GetTemplateChild("PART_LoudnessGainSlider") as DSPFilterVerticalSlider;

            this.LabelFrequency20 = this.GetTemplateChild("PART_LabelFrequency20") as TextBlock;
            this.LabelFrequency100 = this.GetTemplateChild("PART_LabelFrequency100") as TextBlock;
            this.LabelFrequency1K = this.GetTemplateChild("PART_LabelFrequency1K") as TextBlock;
            this.LabelFrequency10K = this.GetTemplateChild("PART_LabelFrequency10K") as TextBlock;
            this.LabelLevel20 = this.GetTemplateChild("PART_LabelLevel20") as TextBlock;
            this.LabelLevel10 = this.GetTemplateChild("PART_LabelLevel10") as TextBlock;
            this.LabelLevel0 = this.GetTemplateChild("PART_LabelLevel0") as TextBlock;
            this.LabelLevelN20 = this.GetTemplateChild("PART_LabelLevelN20") as TextBlock;
            this.LabelLevelN10 = this.GetTemplateChild("PART_LabelLevelN10") as TextBlock;
            this.LabelFrequencyGrid = this.GetTemplateChild("PART_LabelLevelGrid") as Grid;
            this.LabelLevelGrid = this.GetTemplateChild("PART_LabelFrequencyGrid") as Grid;
            this.SlidersPanel = this.GetTemplateChild("PART_SlidersPanel") as StackPanel;
            this.PlaceHolderGrid = this.GetTemplateChild("PART_FirstGrid") as Grid;

            // The grid and label frequency positions must be on the canvas before UpdateAll draws.
            // The calculator's gain bounds are taken from LevelMax and LevelMin as they stand at
            // template time.
            if (this.GraphCanvas != null)
            {
                this.GraphCanvas.Frequency20 = this.Frequency20;
                this.GraphCanvas.Frequency100 = this.Frequency100;
                this.GraphCanvas.Frequency1K = this.Frequency1K;
                this.GraphCanvas.Frequency10K = this.Frequency10K;

                this.CurveCalculator.GainMax = this.LevelMax;
                this.CurveCalculator.GainMin = this.LevelMin;

                // The grid line positions come from the current calculator. UpdateLabelLocations
                // later reads HGridYLocations.Count, so this must be set before UpdateAll.
                this.GraphCanvas.HGridYLocations = this.CurveCalculator.GetHorizontalGridYLocations();
                this.GraphCanvas.VGridXLocations = this.CurveCalculator.GetVerticalGridXLocations();
            }

            // A full refresh runs first so that every part reflects the current properties. Thumb
            // styles are applied afterwards, because the property callbacks that normally apply
            // them found no parts before the template existed.
            this.UpdateAll();
            this.UpdateThumbStyle();
        }

        #endregion override

        #region dependency-property-callback

        /// <summary>
        /// Deliberately does nothing. The slider placement that depends on IsSlidersonTop is only
        /// applied during UpdateAll.
        /// </summary>
        private static void OnIsSlidersonTopValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion dependency-property-callback

        #region dpendency-period-helper

        /// <summary>
        /// Called when [graph canvas size changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void graphCanvas_GraphCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The size-change arguments are passed as the command parameter and the base command
            // is raised before the redraw. A command handler therefore sees the new size before
            // Trans and the curves are rebuilt for it.
            this.CommandParameter = e;
            this.RaiseCommand();
            this.OnGraphCanvasSizeChanged();
        }

        private void singleSlider_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Fires on every mouse move over the slider, not only while dragging. It converts the
            // slider's normalized value back to physical frequency, and the FrequencyValue
            // callback then redraws the curve and repositions the Q grabbers.
            this.FrequencyValue = CurveFilterCalculator.ConvertFrequencyNormalizedToPhysical(this.SingleSlider.Value);
        }

        #region grabber-event-handling

        /// <summary>
        /// Called when [left grab  value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void leftGrab_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Recomputes Q on every mouse move over the left grabber, so the curve follows the
            // drag live.
            this.UpdateQValue(this.LeftGrab.Value, eGrabberType.Left);
        }

        private void leftGrab_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // GrabberFrequencyLeftValue on the canvas holds the position UpdateQChildControlValues
            // last derived from QValue. If the grabber sits exactly there on release, the QValue
            // already matches and nothing is recomputed.
            if (this.LeftGrab.Value != this.GraphCanvas.GrabberFrequencyLeftValue)
            {
                this.UpdateQValue(this.LeftGrab.Value, eGrabberType.Left);
            }
        }

        /// <summary>
        /// Updates the Q value.
        /// </summary>
        /// <param name="grabberValue">The grabber value.</param>
        /// <param name="grabberType">Type of the grabber.</param>
        private void UpdateQValue(double grabberValue, eGrabberType grabberType)
        {
            // The calculator derives Q from the centre frequency and the dragged grabber's
            // frequency. It is given both in physical units, so the grabber's normalized value is
            // converted first, and the grabber type tells it which side of the centre the edge
            // lies on.
            var value = this.CurveCalculator.GetParametricFilterQValue(
                    this.FrequencyValue,
                    CurveFilterCalculator.ConvertFrequencyNormalizedToPhysical(grabberValue),
                    grabberType);

            // Clamps into [QMin, QMax] and rounds to three decimals. With QMin 0.5 and QMax 10, a
            // computed 12.34567 becomes 10, while 2.71828 becomes 2.718. Setting QValue then
            // triggers HandleParametersValueChange, which redraws the curve and moves both
            // grabbers to match.
            if (value < this.QMin)
            {
                this.QValue = System.Math.Round(this.QMin, 3);
            }
            else if (value > this.QMax)
            {
                this.QValue = System.Math.Round(this.QMax, 3);
            }
            else
            {
                this.QValue = System.Math.Round(value, 3);
            }
        }

        /// <summary>
        /// Called when [right grab value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void rightGrab_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UpdateQValue(this.RightGrab.Value, eGrabberType.Right);
        }

        private void rightGrab_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.RightGrab.Value != this.GraphCanvas.GrabberFrequencyRightValue)
            {
                this.UpdateQValue(this.RightGrab.Value, eGrabberType.Right);
            }
        }

        #endregion grabber-event-handling

        /// <summary>
        /// Called when [filter type changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFilterTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Visibility is switched before the redraw so that UpdateParameters, whose Q grabber
            // work depends on the type, runs against the controls for the new type.
            HandleFilterTypeChange(d);
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [filters value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFiltersValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Slider and label visibility depends on whether Filters is null, so it is updated
            // first. Then the per-filter FilterValueChanged handlers move from the old collection
            // to the new one.
            HandleFilterSelectionChange(d);
            HandleFilterEvents(d, e);

            var _this = d as DSPFilterGraph;

            // Collection change notification is optional. A plain IEnumerable is still drawn, but
            // adding or removing items will not trigger a redraw on its own.
            var oldValue = e.OldValue as INotifyCollectionChanged;
            var newValue = e.NewValue as INotifyCollectionChanged;

            if (oldValue != null)
            {
                // Detaching from the old collection stops a replaced collection from continuing to
                // force redraws of this graph.
                oldValue.CollectionChanged -= _this.OnFilterCollectionChanged;
            }

            if (newValue != null)
            {
                newValue.CollectionChanged += _this.OnFilterCollectionChanged;
            }
        }

        private void OnFilterCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset rebuilds everything, including the curves for the
            // non-selected filters.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var filter = item as IFilterGraph;
                    if (filter != null)
                    {
                        filter.FilterValueChanged -= this.filter_FilterValueChanged;
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var filter = item as IFilterGraph;
                    if (filter != null)
                    {
                        filter.FilterValueChanged += this.filter_FilterValueChanged;
                    }
                }
            }

            UpdateAll();
        }

        /// <summary>
        /// Called when [selected filter value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSelectedFilterValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only the choice between the combo and single slider and the label and canvas
            // visibility are refreshed here. The curve follows when the bound parameter properties
            // change.
            HandleFilterSelectionChange(d);
        }

        /// <summary>
        /// Called when [frequency value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFrequencyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every parameter property routes here. UpdateParameters(false) redraws the selected
            // curve and reuses the other filters' curves already on the canvas.
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [level value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnLevelValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [combined gain value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnCombinedGainValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [q value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnQValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [slope value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSlopeValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [is bypassed value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnIsBypassedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Called when [level max value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnLevelMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // After the calculator and full refresh, the level labels are positioned once more for
            // the new maximum.
            HandleBounderyValueChange(d);

            ((DSPFilterGraph)d).UpdateLabelLocations();
        }

        /// <summary>
        /// Called when [level minimum value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnLevelMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnCombinedGainMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnCombinedGainMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Called when [frequency max value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFrequencyMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Called when [frequency minimum value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFrequencyMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Called when [q max value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnQMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Called when [q min value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnQMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Called when [q grabber right thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnQGrabberRightThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The six thumb style callbacks only forward to the matching Update method. That
            // method ignores a null style, so clearing the property leaves the part's current
            // ThumbStyle in place.
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateQGrabberRightThumbStyle();
            }
        }

        /// <summary>
        /// Called when [q grabber left thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnQGrabberLeftThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateQGrabberLeftThumbStyle();
            }
        }

        /// <summary>
        /// Called when [gain grabber thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnGainGrabberThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateGainGrabberThumbStyle();
            }
        }

        /// <summary>
        /// Called when [treble thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnTrebleThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateTrebleThumbStyle();
            }
        }

        /// <summary>
        /// Called when [bass thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnBassThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateBassThumbStyle();
            }
        }

        /// <summary>
        /// Called when [loudness thumb style changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnLoudnessThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateLoudnessThumbStyle();
            }
        }

        /// <summary>
        /// Called when [show all filter value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnShowAllFiltersValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                // A full refresh is needed because AddCurve only recomputes the other filters'
                // curves when updateAllFilters is true. Turning the option on with a partial
                // redraw would find nothing to reuse.
                _this.UpdateAll();
            }
        }

        /// <summary>
        /// Handles the filter type change.
        /// </summary>
        /// <param name="d">The d.</param>
        private static void HandleFilterTypeChange(DependencyObject d)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateFilterType();
            }
        }

        /// <summary>
        /// Handles the filter selection change.
        /// </summary>
        /// <param name="d">The d.</param>
        private static void HandleFilterSelectionChange(DependencyObject d)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                _this.UpdateFrequencyChildControlVisibility();
            }
        }

        /// <summary>
        /// Handles the parameters value change.
        /// </summary>
        /// <param name="d">The d.</param>
        private static void HandleParametersValueChange(DependencyObject d)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                // Passes false so that only the selected filter's curve is recomputed. The other
                // filters' curves are copied from the canvas, which keeps parameter drags from
                // recalculating every filter.
                _this.UpdateParameters(false);
            }
        }

        private static void HandleBounderyValueChange(DependencyObject d)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                // The calculator must be rebuilt before UpdateAll, because UpdateAll builds Trans
                // from the calculator's normalized frequency and gain bounds.
                _this.UpdateCurveCalculator();
                _this.UpdateAll();
            }
        }

        private static void HandleFilterEvents(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var _this = d as DSPFilterGraph;
            if (_this != null)
            {
                // Receives the old and new Filters values so that per-item change handlers can be
                // moved from one collection to the other.
                _this.UpdateFilterEvents(e.OldValue, e.NewValue);
            }
        }

        #endregion dpendency-period-helper

        /// <summary>
        /// Called when [graph canvas size changed].
        /// </summary>
        private void OnGraphCanvasSizeChanged()
        {
            // A resize changes the pixel scale, so Trans, the labels and every curve are rebuilt
            // with updateAllFilters true.
            this.UpdateAll();
        }

        /// <summary>
        /// Builds a fresh calculator from the current bounds, passing maximum before minimum for
        /// both frequency and level. The canvas grid positions are then recomputed from it, because
        /// they depend on those bounds.
        /// </summary>
        private void UpdateCurveCalculator()
        {
            // Initializing CurveCalculation Service
            this.CurveCalculator = new CurveFilterCalculator(
                this.FrequencyMax,
                this.FrequencyMin,
                this.LevelMax,
                this.LevelMin);

            if (this.GraphCanvas != null)
            {
                this.GraphCanvas.HGridYLocations = this.CurveCalculator.GetHorizontalGridYLocations();
                this.GraphCanvas.VGridXLocations = this.CurveCalculator.GetVerticalGridXLocations();
            }
        }

        /// <summary>
        /// Updates DSPFilterGraph CurveType, ChildControlLocation, and ChildControlVisibility.
        /// </summary>
        private void UpdateAll()
        {
            // Does nothing until the template has supplied a canvas. The order matters. Visibility
            // is set first, then Trans is rebuilt from the current canvas size, and only then are
            // labels and grabbers placed, because both convert through Trans. Curves are
            // recomputed for all filters.
            if (this.GraphCanvas != null)
            {
                // updates graph sliders and graph position
                this.UpdateFreqSliderGraphPostion();

                // update filter type and control visibility
                this.UpdateFilterType();

                // updates frequency slider visibilty.
                this.UpdateFrequencyChildControlVisibility();

                // Uses the calculator's bounds rather than this control's properties, so Trans
                // always matches the calculator that produces the curve points. ConvertRatio then
                // scales it to the canvas's current pixel width and height.
                this.Trans = new CanvasFilterTransformer(
                    this.CurveCalculator.NormalizedFrequencyMax,
                    this.CurveCalculator.NormalizedFrequencyMin,
                    this.CurveCalculator.GainMax,
                    this.CurveCalculator.GainMin);

                this.Trans.ConvertRatio(this.GraphCanvas.GraphCanvasWidth, this.GraphCanvas.GraphCanvasHeight);

                // updates graph indicator locations
                this.UpdateLabelLocations();

                // updates curve and child controls
                this.UpdateParameters(true);
            }
        }

        private void UpdateFreqSliderGraphPostion()
        {
            // With the sliders on top, the panel goes into grid row 0 and the combo slider's line
            // is hidden. Otherwise the panel goes into row 3 and the line is shown. The row
            // numbers refer to the template's grid layout.
            if (this.IsSlidersonTop)
            {
                this.SlidersPanel.SetValue(Grid.RowProperty, 0);
                this.ComboSlider.LineVisibility = Visibility.Collapsed;
            }
            else
            {
                this.SlidersPanel.SetValue(Grid.RowProperty, 3);
                this.ComboSlider.LineVisibility = Visibility.Visible;
            }
            // The panel's visibility is reapplied on every full refresh from SlidersPanelVisible,
            // which has no callback of its own.
            this.SlidersPanel.Visibility = this.SlidersPanelVisible ? Visibility.Visible : Visibility.Collapsed;
            // The placeholder grid is shown only for Loudness. For other types it is Hidden rather
            // than Collapsed, so it still takes up its layout space.
            if (this.FilterType == eFilterType.Loudness)
                this.PlaceHolderGrid.Visibility = Visibility.Visible;
            else
            {
                this.PlaceHolderGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Updates the curve type.
        /// </summary>
        /// <param name="updateAllFilters">if set to <c>true</c> [update allfilters].</param>
        private void UpdateParameters(bool updateAllFilters)
        {
            // Frequency values go to the canvas and single slider for every filter type. The Q
            // grabber steps only apply to Parametric and Notch, the types whose curves take a Q
            // value.
            this.UpdateFrequencyChildControlValue();
            if (this.FilterType == eFilterType.Parametric || this.FilterType == eFilterType.Notch)
            {
                this.UpdateQChildControlValues();
                this.UpdateQChildControlVisibility();
                this.UpdateQChildControlLocations();
            }

            // Curves are drawn last so that they use the grabber and canvas values just set.
            this.AddCurves(updateAllFilters);
        }

        /// <summary>
        /// Updates the treble bass loudness slider visibility.
        /// </summary>
        /// <returns></returns>
        private void UpdateFilterType()
        {
            // Visibility is changed only when all five controls exist. Everything is hidden or
            // collapsed first and then the controls for the current type are shown, so switching
            // types never leaves the previous type's controls visible.
            if (this.GainGrab != null && this.LeftGrab != null && this.RightGrab != null && this.TrebleGainSlider != null && this.BassGainSlider != null)
            {
                this.GainGrab.Visibility = Visibility.Hidden;
                this.LeftGrab.Visibility = Visibility.Hidden;
                this.RightGrab.Visibility = Visibility.Hidden;
                this.TrebleGainSlider.Visibility = Visibility.Collapsed;
                this.BassGainSlider.Visibility = Visibility.Collapsed;

                switch (this.FilterType)
                {
                    case eFilterType.Parametric:
                        this.GainGrab.Visibility = Visibility.Visible;
                        this.LeftGrab.Visibility = Visibility.Visible;
                        this.RightGrab.Visibility = Visibility.Visible;
                        break;
                    case eFilterType.Treble:
                        this.TrebleGainSlider.Visibility = Visibility.Visible;
                        break;
                    case eFilterType.Bass:
                        this.BassGainSlider.Visibility = Visibility.Visible;
                        break;
                    // Loudness hides the bass slider, which keeps its layout space, whereas other
                    // types collapse it. Types with no case, such as Notch or the pass filters,
                    // leave every control hidden.
                    case eFilterType.Loudness:
                        this.BassGainSlider.Visibility = Visibility.Hidden;
                        break;
                }
            }

            if (this.GraphCanvas != null)
            {
                // The canvas grabber flags are true only for Parametric here. For Parametric and
                // Notch, UpdateParameters later runs UpdateQChildControlVisibility, which
                // recomputes these flags from the actual grabber visibility.
                this.GraphCanvas.IsLeftGrabberVisible = this.FilterType == eFilterType.Parametric;
                this.GraphCanvas.IsRightGrabberVisible = this.FilterType == eFilterType.Parametric;
            }
        }

        /// <summary>
        /// Updates the frequency grabber value.
        /// </summary>
        private void UpdateFrequencyChildControlValue()
        {
            // Everything pushed to the canvas and slider is in normalized units. The conversion
            // happens here so that child controls never handle physical frequency.
            if (this.GraphCanvas != null)
            {
                this.GraphCanvas.FrequencyValue = this.NormalizedFrequencyValue;
                this.GraphCanvas.FrequencyMax = this.NormalizedFrequencyMax;
                this.GraphCanvas.FrequencyMin = this.NormalizedFrequencyMin;
            }

            if (this.SingleSlider != null)
            {
                // Value is set before Maximum and Minimum, so the slider may briefly coerce it
                // against the old range. The later assignments then apply the new bounds.
                this.SingleSlider.Value = this.NormalizedFrequencyValue;
                this.SingleSlider.Maximum = this.NormalizedFrequencyMax;
                this.SingleSlider.Minimum = this.NormalizedFrequencyMin;
            }
        }

        /// <summary>
        /// Updates the q grabbers value.
        /// </summary>
        private void UpdateQChildControlValues()
        {
            if (this.LeftGrab != null && this.RightGrab != null)
            {
                // Computes grabber points three times at the same frequency and level: once for
                // the current Q and once at each Q bound. The bound results give the range each
                // grabber may travel.
                var grabberList = this.CurveCalculator.GetParametricFilterGraberValues(this.FrequencyValue, this.LevelValue, this.QValue, this.FilterType);
                var grabberMaxQValueList = this.CurveCalculator.GetParametricFilterGraberValues(this.FrequencyValue, this.LevelValue, this.QMax, this.FilterType);
                var grabberMinQValueList = this.CurveCalculator.GetParametricFilterGraberValues(this.FrequencyValue, this.LevelValue, this.QMin, this.FilterType);

                // The QMin points set the outer limits, the left grabber's Minimum and the right
                // grabber's Maximum. Each is clamped with NormalizedFrequencyValue so the left
                // track never starts right of the centre and the right track never ends left of
                // it. Index 0 is read as the left point and index 1 as the right, so a non-empty
                // list is expected to hold at least two points.
                if (grabberMinQValueList.Count > 0)
                {
                    this.LeftGrab.Minimum = this.LeftGrabberMin = System.Math.Min(grabberMinQValueList[0].X, this.NormalizedFrequencyValue);
                    this.RightGrab.Maximum = this.RightGrabberMax = System.Math.Max(grabberMinQValueList[1].X, this.NormalizedFrequencyValue);
                }

                if (grabberMaxQValueList.Count > 0)
                {
                    // The QMax points set the inner limits, the left grabber's Maximum and the
                    // right grabber's Minimum, with the same clamping against the centre
                    // frequency.
                    this.LeftGrab.Maximum = this.LeftGrabberMax = System.Math.Min(grabberMaxQValueList[0].X, this.NormalizedFrequencyValue);
                    this.RightGrab.Minimum = this.RightGrabberMin = System.Math.Max(grabberMaxQValueList[1].X, this.NormalizedFrequencyValue);
                }

                // The current Q points become the grabbers' values. Their Y coordinate is kept as
                // GrabberGainValue, the vertical level where both grabbers are drawn, and the
                // canvas copies are what the button-up handlers compare against.
                if (grabberList.Count > 0)
                {
                    var left = System.Math.Min(grabberList[0].X, this.NormalizedFrequencyValue);
                    var right = System.Math.Max(grabberList[1].X, this.NormalizedFrequencyValue);
                    this.GrabberGainValue = grabberList[0].Y;

                    if (this.GraphCanvas != null)
                    {
                        this.GraphCanvas.GrabberFrequencyLeftValue = left;
                        this.GraphCanvas.GrabberFrequencyRightValue = right;
                    }

                    if (this.LeftGrab != null && this.RightGrab != null)
                    {
                        this.LeftGrab.Value = left;
                        this.RightGrab.Value = right;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the q grabber locations.
        /// </summary>
        private void UpdateQChildControlLocations()
        {
            if (this.Trans != null && this.LeftGrab != null && this.RightGrab != null)
            {
                // A grabber is placed only while its value lies strictly inside the frequency
                // range. One sitting exactly on a bound keeps its previous margin and width.
                if (this.LeftGrab.Value > this.NormalizedFrequencyMin && this.LeftGrab.Value < this.NormalizedFrequencyMax)
                {
                    this.LeftGrab.HorizontalAlignment = HorizontalAlignment.Left;
                    // The left grabber is anchored left. Its margin starts at the pixel x of
                    // LeftGrabberMin, and its width spans the pixel distance from LeftGrabberMin
                    // to LeftGrabberMax, so the control's own track covers exactly its allowed Q
                    // range.
                    this.LeftGrab.Margin = new Thickness(this.Trans.GetCanvasXAxisValue(this.LeftGrabberMin), this.Trans.GetCanvasYAxisValue(this.GrabberGainValue), 0, 0);
                    this.LeftGrab.Width = System.Math.Abs(this.Trans.GetCanvasXAxisValue(this.LeftGrabberMax) - this.Trans.GetCanvasXAxisValue(this.LeftGrabberMin));
                }

                if (this.RightGrab.Value > this.NormalizedFrequencyMin && this.RightGrab.Value < this.NormalizedFrequencyMax)
                {
                    this.RightGrab.HorizontalAlignment = HorizontalAlignment.Right;
                    // The right grabber is anchored right, so its right margin is the gap between
                    // the canvas's right edge and the pixel x of RightGrabberMax. For example,
                    // with CanvasXAxisMax 400 and RightGrabberMax at x 350, the right margin is
                    // 50.
                    this.RightGrab.Margin = new Thickness(0, this.Trans.GetCanvasYAxisValue(this.GrabberGainValue), this.Trans.CanvasXAxisMax - this.Trans.GetCanvasXAxisValue(this.RightGrabberMax), 0);
                    this.RightGrab.Width = System.Math.Abs(this.Trans.GetCanvasXAxisValue(this.RightGrabberMax) - this.Trans.GetCanvasXAxisValue(this.RightGrabberMin));
                }
                // The gain grabber follows the centre frequency in pixels.
                var location = this.Trans.GetCanvasXAxisValue(this.NormalizedFrequencyValue);

                // Within 10 pixels of the right edge, the gain grabber is anchored right with a
                // right margin, so it stays inside the canvas. For example, with CanvasXAxisMax
                // 400 and location 395, it gets HorizontalAlignment.Right and a right margin of 5.
                // Otherwise it is anchored left at the location.
                if (System.Math.Abs(location - this.Trans.CanvasXAxisMax) <= 10)
                {
                    this.GainGrab.HorizontalAlignment = HorizontalAlignment.Right;
                    this.GainGrab.Margin = new Thickness(0, 0,
                        this.Trans.CanvasXAxisMax - location, 0);
                }
                else
                {
                    this.GainGrab.HorizontalAlignment = HorizontalAlignment.Left;
                    this.GainGrab.Margin = new Thickness(location, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Updates the q child control visibility.
        /// </summary>
        /// <returns></returns>
        private void UpdateQChildControlVisibility()
        {
            if (this.LeftGrab != null && this.RightGrab != null)
            {
                // Both Q grabbers are hidden first and shown again only if allowed. The gain
                // grabber is always made visible here.
                this.LeftGrab.Visibility = System.Windows.Visibility.Hidden;
                this.RightGrab.Visibility = System.Windows.Visibility.Hidden;
                this.GainGrab.Visibility = System.Windows.Visibility.Visible;

                if (this.FilterType == eFilterType.Parametric || this.FilterType == eFilterType.Notch)
                {
                    // A Q grabber is shown only while its value is strictly inside the frequency
                    // range, for example the left one only while it is above
                    // NormalizedFrequencyMin. A grabber pushed against the edge disappears rather
                    // than sitting on the border.
                    if (this.LeftGrab.Value > this.NormalizedFrequencyMin)
                    {
                        this.LeftGrab.Visibility = System.Windows.Visibility.Visible;
                    }
                }

                if (this.FilterType == eFilterType.Parametric || this.FilterType == eFilterType.Notch)
                {
                    if (this.RightGrab.Value < this.NormalizedFrequencyMax)
                    {
                        this.RightGrab.Visibility = System.Windows.Visibility.Visible;
                    }
                }

                if (this.GraphCanvas != null)
                {
                    // The canvas flags mirror the final grabber visibility, so the canvas and the
                    // grabber controls agree.
                    this.GraphCanvas.IsLeftGrabberVisible = (this.LeftGrab.Visibility == System.Windows.Visibility.Visible);
                    this.GraphCanvas.IsRightGrabberVisible = (this.RightGrab.Visibility == System.Windows.Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Updates the label locations.
        /// </summary>
        private void UpdateLabelLocations()
        {
            // The frequency labels are placed at the pixel x of their fixed normalized
            // frequencies. Only the vertical level labels depend on the level bounds.
            if (this.Trans != null
                && this.LabelFrequency100 != null
                && this.LabelFrequency10K != null
                && this.LabelFrequency1K != null)
            {
                // The 20 label only gets its text. No margin is set for it, unlike the 100, 1K and
                // 10K labels.
                this.LabelFrequency20.Text = "20";
                this.LabelFrequency100.Text = "100";
                this.LabelFrequency100.Margin = new Thickness(this.Trans.GetCanvasXAxisValue(this.Frequency100), 0, 0, 0);
                this.LabelFrequency1K.Text = "1K";
                this.LabelFrequency1K.Margin = new Thickness(this.Trans.GetCanvasXAxisValue(this.Frequency1K), 0, 0, 0);
                this.LabelFrequency10K.Text = "10K";
                this.LabelFrequency10K.Margin = new Thickness(this.Trans.GetCanvasXAxisValue(this.Frequency10K), 0, 0, 0);
            }

            if (this.Trans != null
                && this.GraphCanvas != null
                && this.LabelLevel0 != null
                && this.LabelLevel10 != null
                && this.LabelLevel20 != null
                && this.LabelLevelN10 != null
                && this.LabelLevelN20 != null)
            {
                // Five level labels are positioned, so at least five horizontal grid lines, a
                // measured canvas height and a non-zero level range are required. Otherwise the
                // labels keep their previous text and margins.
                var horizontalGridLineCount = this.GraphCanvas.HGridYLocations.Count;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, so fractional level bounds are labeled against a whole-number range.
                var range = Convert.ToInt32(this.LevelMax - this.LevelMin);

                if (horizontalGridLineCount >= 5 && this.GraphCanvas.ActualHeight > 0 && range != 0)
                {
                    // b is pixels per level unit. For example, with LevelMax 20, LevelMin -20 and
                    // height 200, the range is 40 and b is 5. A label's top margin is then
                    // (LevelMax minus its value) times b.
                    var b = this.GraphCanvas.ActualHeight / range;
                    if (IsSlidersonTop)
                    {
                        if (this.ShowAllFilters)
                        {
                            // Splits the range into four equal integer steps. For example, 20 to
                            // -20 gives y = 10, so the labels read 20, 10, 0, -10 and -20 at
                            // margins 0, 50, 100, 150 and 195, with 5 pixels taken off the last
                            // one. Because this is integer division, a range of 30 gives y = 7 and
                            // steps of 7.
                            var y = Convert.ToInt32((Convert.ToInt32(this.LevelMax) - Convert.ToInt32(this.LevelMin)) / 4);
                            this.LabelLevel20.Text = this.LevelMax.ToString();
                            this.LabelLevel20.Margin = new Thickness(0, 0, 0, 0);
                            this.LabelLevel10.Text = (this.LevelMax - y).ToString();
                            this.LabelLevel10.Margin = new Thickness(0, y * b, 0, 0);
                            this.LabelLevel0.Text = (this.LevelMax - (y * 2)).ToString();
                            this.LabelLevel0.Margin = new Thickness(0, 2 * y * b, 0, 0);
                            this.LabelLevelN10.Text = (this.LevelMax - (y * 3)).ToString();
                            this.LabelLevelN10.Margin = new Thickness(0, 3 * y * b, 0, 0);
                            this.LabelLevelN20.Text = (this.LevelMax - (y * 4)).ToString();
                            // The bottom label is lifted by 5 pixels so its text is not drawn
                            // below the canvas.
                            this.LabelLevelN20.Margin = new Thickness(0, 4 * y * b - 5, 0, 0);
                        }
                        else
                        {
                            this.LabelLevel20.Text = "20";
                            // Fixed labels at 20, 10, 0, -10 and -20, each offset by mid, how far
                            // LevelMax lies above 20. For example, with LevelMax 24, mid is 4 and
                            // the labels sit at 4b, 14b, 24b, 34b and 44b, which is (LevelMax
                            // minus the label value) times b for each.
                            var mid = Convert.ToInt32(this.LevelMax) - Convert.ToInt32(this.LabelLevel20.Text);
                            this.LabelLevel20.Margin = new Thickness(0, mid * b, 0, 0);
                            this.LabelLevel10.Text = "10";
                            this.LabelLevel10.Margin = new Thickness(0, (10 + mid) * b, 0, 0);
                            this.LabelLevel0.Text = "0";
                            // The 0 label sits LevelMax level units below the top, which is where
                            // zero falls on the scale.
                            this.LabelLevel0.Margin = new Thickness(0, this.LevelMax * b, 0, 0);
                            this.LabelLevelN10.Text = "-10";
                            this.LabelLevelN10.Margin = new Thickness(0, (30 + mid) * b, 0, 0);
                            this.LabelLevelN20.Text = "-20";
                            this.LabelLevelN20.Margin = new Thickness(0, (40 + mid) * b, 0, 0);
                        }
                    }
                    else
                    {
                        // horizontal grid line is at top
                        this.LabelLevel20.Text = this.LevelMax.ToString();
                        // With the sliders below the graph, the labels show LevelMax, half of it,
                        // 0, half of LevelMin and LevelMin. The top label keeps its template
                        // margin.
                        this.LabelLevel10.Text = (this.LevelMax / 2).ToString();
                        this.LabelLevel10.Margin = new Thickness(0, (this.LevelMax / 2) * b, 0, 0);
                        this.LabelLevel0.Text = "0";
                        this.LabelLevel0.Margin = new Thickness(0, this.LevelMax * b, 0, 0);
                        // Places half of LevelMin. With an asymmetric scale, for example LevelMax
                        // 12, LevelMin -24 and b 5, the margin is (12 + 12) × 5 = 120, which is
                        // exactly where -12 falls. With a symmetric scale, for example ±20 and b
                        // 5, the margin is 10 × 5 × 3 = 150.
                        if (this.LevelMax != -(this.LevelMin))
                        {
                            this.LabelLevelN10.Text = (this.LevelMin / 2).ToString();
                            this.LabelLevelN10.Margin = new Thickness(0, (this.LevelMax - (this.LevelMin / 2)) * b, 0, 0);
                        }
                        else
                        {
                            this.LabelLevelN10.Text = (this.LevelMin / 2).ToString();
                            this.LabelLevelN10.Margin = new Thickness(0, (this.LevelMax / 2) * b * 3, 0, 0);
                        }
                        this.LabelLevelN20.Text = this.LevelMin.ToString();
                        // The bottom label sits at the full range height minus 8 pixels, so its
                        // text stays inside the canvas. For example, a range of 40 with b 5 gives
                        // 192.
                        this.LabelLevelN20.Margin = new Thickness(0, (range) * b - 8, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the frequency child control visibility.
        /// </summary>
        private void UpdateFrequencyChildControlVisibility()
        {
            // The combo slider is shown whenever a filter collection or a selected filter exists.
            // Otherwise the single frequency slider stands in.
            if (this.ComboSlider != null && this.SingleSlider != null)
            {
                if (this.Filters != null || this.SelectedFilter != null)
                {
                    this.ComboSlider.Visibility = Visibility.Visible;
                    this.SingleSlider.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.ComboSlider.Visibility = Visibility.Hidden;
                    this.SingleSlider.Visibility = Visibility.Visible;
                }
            }

            if (this.LabelFrequencyGrid != null && this.LabelLevelGrid != null
               && this.GraphCanvas != null)
            {
                // With a filter collection but nothing selected, the label grids and the canvas's
                // inner drawing surface are collapsed. Any other combination shows them.
                if (this.Filters != null && this.SelectedFilter == null)
                {
                    this.LabelFrequencyGrid.Visibility = this.LabelLevelGrid.Visibility = Visibility.Collapsed;

                    if (this.GraphCanvas.Canvas != null)
                    {
                        this.GraphCanvas.Canvas.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.LabelFrequencyGrid.Visibility = this.LabelLevelGrid.Visibility = Visibility.Visible;

                    if (this.GraphCanvas.Canvas != null)
                    {
                        this.GraphCanvas.Canvas.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the curve.
        /// </summary>
        /// <param name="updateAllFilters">if set to <c>true</c> [update alfilters].</param>
        private void AddCurves(bool updateAllFilters)
        {
            // The selected and per-filter curves are rebuilt first, then the composite curve, then
            // the guide line visibility.
            this.AddCurve(updateAllFilters);
            this.AddCompositeCurve();

            if (this.GraphCanvas != null && this.FilterType != eFilterType.None)
            {
                if (this.GraphCanvas.CurvePolyline != null)
                {
                    this.GraphCanvas.CurveCompPolyline.Visibility = Visibility.Visible;
                    // The level line is shown only for the gain-bearing types Bass, Treble and
                    // Parametric. The frequency line is shown for every type except None.
                    if (this.FilterType == eFilterType.Bass || this.FilterType == eFilterType.Treble || this.FilterType == eFilterType.Parametric)
                    {
                        this.GraphCanvas.LvlLine.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.GraphCanvas.LvlLine.Visibility = Visibility.Hidden;
                    }
                    this.GraphCanvas.FreqLine.Visibility = Visibility.Visible;
                }
            }
            else if (this.GraphCanvas != null)
            {
                // With FilterType None, both guide lines are hidden, but the curves built above
                // stay on the canvas.
                if (this.GraphCanvas.CurvePolyline != null)
                {
                    this.GraphCanvas.LvlLine.Visibility = Visibility.Hidden;
                    this.GraphCanvas.FreqLine.Visibility = Visibility.Hidden;
                }
            }
        }

        private void AddFilterCurve(ObservableCollection<DSPFilterCurve> curveCol, IFilterGraph filter)
        {
            var result = new List<System.Windows.Point>();

            // The curve is chosen by the filter's own type and computed from its own values. A
            // type with no case here, or a Loudness filter that is not an ILoudnessFilter, yields
            // an empty point list that is still added as a curve.
            switch (filter.FilterType)
            {
                case eFilterType.Parametric:
                    result = this.CurveCalculator.GetParametricFilterCurve(filter.FrequencyValue, filter.LevelValue, filter.QValue);
                    break;

                case eFilterType.Bass:
                    result = this.CurveCalculator.GetBassFilterCurve(filter.FrequencyValue, filter.LevelValue, filter.SlopeValue);
                    break;

                case eFilterType.Treble:
                    result = this.CurveCalculator.GetTrebleFilterCurve(filter.FrequencyValue, filter.LevelValue, filter.SlopeValue);
                    break;

                case eFilterType.HighPass:
                    result = this.CurveCalculator.GetHighPassFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.LowPass:
                    result = this.CurveCalculator.GetLowPassFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.LowPassBessel:
                    result = this.CurveCalculator.GetLowPassBesselFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.HighPassBessel:
                    result = this.CurveCalculator.GetHighPassBesselFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.LowPass_LinkwitzRiley:
                    result = this.CurveCalculator.GetLowPassLRFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.HighPass_LinkwitzRiley:
                    result = this.CurveCalculator.GetHightPassLRFilterCurve(filter.FrequencyValue, filter.SlopeValue);
                    break;

                case eFilterType.Loudness:
                    // Only ILoudnessFilter carries CombinedGainValue, which is the loudness
                    // curve's only input. Without it, the point list stays empty.
                    if (filter is ILoudnessFilter)
                    {
                        var loudnessFilter = filter as ILoudnessFilter;
                        result = this.CurveCalculator.GetLoudnessFilterCurve(loudnessFilter.CombinedGainValue);
                    }
                    break;

                case eFilterType.Notch:
                    result = this.CurveCalculator.GetNotchCurve(filter.FrequencyValue, filter.LevelValue, filter.QValue);
                    break;
            }

            // The calculator's point list is copied into a PointCollection, the type the curve
            // object takes.
            var col = new PointCollection();

            foreach (var pt in result)
            {
                col.Add(pt);
            }

            // Each curve keeps its filter so that AddCurve can tell later which canvas curves
            // belong to the selected filter. The two brushes come from the base class.
            curveCol.Add(new DSPFilterCurve(filter, col, this.CurveBackground, this.CurveBypassBackground));
        }

        private void AddSelectedFilterCurve(ObservableCollection<DSPFilterCurve> curveCol)
        {
            var result = new List<System.Windows.Point>();

            // Same dispatch as AddFilterCurve, but the selected filter is drawn from this
            // control's own properties. A drag therefore redraws at once from the values just set,
            // and this path needs no ILoudnessFilter cast.
            switch (this.FilterType)
            {
                case eFilterType.Parametric:
                    result = this.CurveCalculator.GetParametricFilterCurve(this.FrequencyValue, this.LevelValue, this.QValue);
                    break;

                case eFilterType.Bass:
                    result = this.CurveCalculator.GetBassFilterCurve(this.FrequencyValue, this.LevelValue, this.SlopeValue);
                    break;

                case eFilterType.Treble:
                    result = this.CurveCalculator.GetTrebleFilterCurve(this.FrequencyValue, this.LevelValue, this.SlopeValue);
                    break;

                case eFilterType.HighPass:
                    result = this.CurveCalculator.GetHighPassFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.LowPass:
                    result = this.CurveCalculator.GetLowPassFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.LowPassBessel:
                    result = this.CurveCalculator.GetLowPassBesselFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.HighPassBessel:
                    result = this.CurveCalculator.GetHighPassBesselFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.LowPass_LinkwitzRiley:
                    result = this.CurveCalculator.GetLowPassLRFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.HighPass_LinkwitzRiley:
                    result = this.CurveCalculator.GetHightPassLRFilterCurve(this.FrequencyValue, this.SlopeValue);
                    break;

                case eFilterType.Loudness:
                    result = this.CurveCalculator.GetLoudnessFilterCurve(this.CombinedGainValue);
                    break;

                case eFilterType.Notch:
                    result = this.CurveCalculator.GetNotchCurve(this.FrequencyValue, this.LevelValue, this.QValue);
                    break;
            }

            var col = new PointCollection();

            foreach (var pt in result)
            {
                col.Add(pt);
            }

            // The curve is tagged with SelectedFilter, which may be a different object from the
            // one these values came from, so AddCurve's reuse filter can exclude it next time.
            curveCol.Add(new DSPFilterCurve(this.SelectedFilter, col, this.CurveBackground, this.CurveBypassBackground));
        }

        private void AddCurve(bool updateAllFilters)
        {
            var curveCol = new ObservableCollection<DSPFilterCurve>();

            // Other filters are drawn only when a collection exists and ShowAllFilters is on.
            // Otherwise the new collection holds at most the selected curve.
            if (this.Filters != null && this.ShowAllFilters)
            {
                // A full update recomputes every non-selected filter's curve. The selected one is
                // skipped by reference here because it is added separately from the control's
                // properties.
                if (updateAllFilters)
                {
                    foreach (IFilterGraph filter in this.Filters)
                    {
                        if (filter != this.SelectedFilter)
                        {
                            this.AddFilterCurve(curveCol, filter);
                        }
                    }
                }
                else if (this.GraphCanvas != null)
                {
                    // A partial update copies the canvas's existing curves for the non-selected
                    // filters instead of recomputing them. This relies on an earlier full update
                    // having produced those curves.
                    foreach (var curve in this.GraphCanvas.Curve)
                    {
                        if (curve.Filter != this.SelectedFilter)
                        {
                            curveCol.Add(curve);
                        }
                    }
                }
            }

            // Added last, so the selected curve comes after the others in the collection.
            if (this.SelectedFilter != null)
            {
                this.AddSelectedFilterCurve(curveCol);
            }

            if (this.GraphCanvas != null)
            {
                // A new collection is assigned rather than the existing one being modified, so the
                // canvas receives a whole replacement on each redraw.
                this.GraphCanvas.Curve = curveCol;
            }
        }

        private void AddCompositeCurve()
        {
            // If there is no Filters collection, the canvas's composite curve keeps whatever it
            // last had.
            if (this.Filters != null)
            {
                var filterList = new List<CurveFilterCalculator.Filter>();
                foreach (IFilterGraph filter in this.Filters)
                {
                    // Every filter is mapped, bypassed ones included, and IsBypassed is passed
                    // along so the calculator can decide how to treat them. SlopeValue becomes the
                    // filter's Order.
                    var tempFilter = new CurveFilterCalculator.Filter
                    {
                        CenterFrequency = filter.FrequencyValue,
                        Gain = filter.LevelValue,
                        Q = filter.QValue,
                        Order = filter.SlopeValue,
                        IsBypassed = filter.IsBypassed,
                        FilterType = filter.FilterType
                    };

                    filterList.Add(tempFilter);
                }

                // A list count is never negative, so this test always passes. An empty filter
                // collection still asks the calculator for a composite curve.
                if (filterList.Count >= 0)
                {
                    var result = this.CurveCalculator.GetCompositeFilterCurve(filterList);

                    var col = new PointCollection();

                    foreach (var pt in result)
                    {
                        col.Add(pt);
                    }

                    if (this.GraphCanvas != null)
                    {
                        // The composite curve is replaced whole on the canvas, just like the
                        // per-filter curves.
                        this.GraphCanvas.CompositeCurve = col;
                    }
                }
            }
        }

        private void UpdateFilterEvents(object oldVal, object newVal)
        {
            // Per-item handlers are attached only when the value is an IEnumerable<IFilterGraph>.
            // A non-generic collection still draws, but individual filter edits will not trigger
            // redraws.
            var oldFilters = oldVal as IEnumerable<IFilterGraph>;
            var newFilters = newVal as IEnumerable<IFilterGraph>;

            if (oldFilters != null)
            {
                foreach (var filter in oldFilters)
                {
                    // Old items are detached so that filters from a replaced collection no longer
                    // force this graph to redraw.
                    filter.FilterValueChanged -= this.filter_FilterValueChanged;
                }
            }

            if (newFilters != null)
            {
                foreach (var filter in newFilters)
                {
                    filter.FilterValueChanged += this.filter_FilterValueChanged;
                }
            }
        }

        private void filter_FilterValueChanged(object sender, EventArgs e)
        {
            // Edits to the selected filter are skipped here. Its curve is redrawn through the
            // bound parameter properties, while any other filter's edit needs a full UpdateAll to
            // recompute its curve and the composite.
            if (!(sender as IFilterGraph).IsSelected)
            {
                this.UpdateAll();
            }
        }

        /// <summary>
        /// Updates the thumb style.
        /// </summary>
        private void UpdateThumbStyle()
        {
            // Applies all six styles once the template parts exist. Each call leaves its part
            // untouched when the part or the style is null.
            this.UpdateBassThumbStyle();
            this.UpdateTrebleThumbStyle();
            this.UpdateLoudnessThumbStyle();
            this.UpdateQGrabberLeftThumbStyle();
            this.UpdateQGrabberRightThumbStyle();
            this.UpdateGainGrabberThumbStyle();
        }

        /// <summary>
        /// Updates the treble thumb style.
        /// </summary>
        private void UpdateTrebleThumbStyle()
        {
            // A null style is not pushed, so a slider keeps the ThumbStyle it already had. The
            // bass, loudness and grabber variants below follow the same rule.
            if (this.TrebleGainSlider != null && this.TrebleThumbStyle != null)
            {
                this.TrebleGainSlider.ThumbStyle = this.TrebleThumbStyle;
            }
        }

        /// <summary>
        /// Updates the bass thumb style.
        /// </summary>
        private void UpdateBassThumbStyle()
        {
            if (this.BassGainSlider != null && this.BassThumbStyle != null)
            {
                this.BassGainSlider.ThumbStyle = this.BassThumbStyle;
            }
        }

        /// <summary>
        /// Updates the loudness thumb style.
        /// </summary>
        private void UpdateLoudnessThumbStyle()
        {
            if (this.LoudnessGainSlider != null && this.LoudnessThumbStyle != null)
            {
                this.LoudnessGainSlider.ThumbStyle = this.LoudnessThumbStyle;
            }
        }

        /// <summary>
        /// Updates the q grabber left thumb style.
        /// </summary>
        private void UpdateQGrabberLeftThumbStyle()
        {
            if (this.LeftGrab != null && this.QGrabberLeftThumbStyle != null)
            {
                this.LeftGrab.ThumbStyle = this.QGrabberLeftThumbStyle;
            }
        }

        /// <summary>
        /// Updates the q grabber right thumb style.
        /// </summary>
        private void UpdateQGrabberRightThumbStyle()
        {
            if (this.RightGrab != null && this.QGrabberRightThumbStyle != null)
            {
                this.RightGrab.ThumbStyle = this.QGrabberRightThumbStyle;
            }
        }

        /// <summary>
        /// Updates the gain grabber thumb style.
        /// </summary>
        private void UpdateGainGrabberThumbStyle()
        {
            if (this.GainGrab != null && this.GainGrabberThumbStyle != null)
            {
                this.GainGrab.ThumbStyle = this.GainGrabberThumbStyle;
            }
        }
        #endregion Private-Methods
    }
}
