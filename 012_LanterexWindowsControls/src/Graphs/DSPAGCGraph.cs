/*
 * Draws and edits an automatic gain control curve in a templated WPF control: dependency
 * properties hold the threshold, maximum gain, target and window, and each one is clamped by a
 * coerce callback against its min and max and against the window-bottom point from
 * CurveCalculator. Paired properties mirror each other (ThresholdValue and ThresholdActualValue,
 * TargetValue and TargetActualValue, MaximumGainValue and MaximumGainTopValue), and their change
 * callbacks end in UpdateParameters, which recomputes the limits, moves the grabbers and redraws
 * the curve. OnApplyTemplate must run first to find the canvas, grabbers, labels and meters. After
 * that, UpdateAll rebuilds the canvas transformer from InputMax, InputMin and the canvas size.
 * Left and right meter inputs pass through MeterAGCCalculator.GetOutput with the current
 * parameters before they are shown.
 */
namespace Lanterex.Windows.Controls.Graphs
{
    using global::Lanterex.Windows.Controls.Graphs.CanvasTransformer;
    using global::Lanterex.Windows.Controls.Graphs.CurveCalculator;
    using global::Lanterex.Windows.Controls.Graphs.MeterCalculator;
    using global::Lanterex.Windows.Controls.Properties;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// AGC Curve UI implementation
    /// </summary>
    [TemplatePart(Name = "PART_GraphCanvas", Type = typeof(DSPAGCGraphCanvas))]
    [TemplatePart(Name = "PART_ThresholdGrabber", Type = typeof(DSPHorizontalGrabber))]
    [TemplatePart(Name = "PART_MaximumGainGrabber", Type = typeof(DSPVerticalGrabber))]
    [TemplatePart(Name = "PART_TargetGrabber", Type = typeof(DSPHorizontalGrabber))]
    public class DSPAGCGraph : DSPGraphBase
    {
        /// <summary>
        /// These collection instances live as long as the control; UpdateInputOutputLabels clears
        /// and refills them and then hands the same instances to the label ItemsControls.
        /// </summary>
        ObservableCollection<InputOutputLabel> InputLabels = new ObservableCollection<InputOutputLabel>();
        ObservableCollection<InputOutputLabel> OutputLabels = new ObservableCollection<InputOutputLabel>();
        /// <summary>
        /// Starts out built by the default constructor and is replaced by UpdateCurveCalculator
        /// whenever InputMax or InputMin changes. The coerce callbacks and UpdateParameters all
        /// read it through CurveCalculator.
        /// </summary>
        CurveAGCCalculator _CurveCalculator = new CurveAGCCalculator();

        static DSPAGCGraph()
        {
            // Points the default style key at this type, so the theme style whose template
            // supplies the PART_ elements is the one applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPAGCGraph), new FrameworkPropertyMetadata(typeof(DSPAGCGraph)));
        }

        /// <summary>
        /// Default Constructor
        /// Init local property
        /// </summary>
        public DSPAGCGraph()
            : base()
        {
            // Labels come from the resource strings for the current UI culture.
            this.HorizontalLabel = Properties.Resources.Fixed_Input;
            this.VerticalLabel = Properties.Resources.Fixed_Output; ;
            this.LeftMeterLabel = Properties.Resources.Label_Short_Left;
            this.RightMeterLabel = Properties.Resources.Label_Short_Right;

            // Setting these brushes fires OnMeterBackgroundChanged and OnMeterForegroundChanged,
            // but the meters are still null here, so OnApplyTemplate calls UpdateMeterColor again
            // once they exist.
            this.MeterBackground = new SolidColorBrush(Color.FromRgb(169, 169, 169));
            this.MeterForeground = new SolidColorBrush(Color.FromRgb(52, 97, 153));
        }
        #region message func

        #region get

        /// <summary>
        /// Maps dB values to canvas coordinates. It is null until UpdateAll runs with a canvas
        /// present. UpdateAll also hands the same instance to both meters, so the grabbers, curve
        /// and meters share one scale.
        /// </summary>
        internal CanvasCompressorLimitorTransformer Trans { get; set; }
        /// <summary>
        /// Replacing this does not redraw anything by itself; HandleBounderyValueChange follows it
        /// with UpdateAll.
        /// </summary>
        internal CurveAGCCalculator CurveCalculator
        {
            get { return _CurveCalculator; }
            set { _CurveCalculator = value; }
        }

        #endregion
        #endregion

        #region control instance

        #region get


        /// <summary>
        /// Holds the input-scale labels. UpdateInputLabelWidth narrows it to the square plot width
        /// in same-scale mode.
        /// </summary>
        protected StackPanel InputLabelPanel { get; set; }
        /// <summary>
        /// Accessor to the editor's graph area.
        /// </summary>
        internal DSPAGCGraphCanvas GraphCanvas
        {
            get
            { return _graphCanvas; }

            set
            {
                // Detaching from the old canvas before attaching to the new one means a re-applied
                // template leaves no stale canvas raising size or mouse-up events into this
                // control, and no handler is added twice.
                if (_graphCanvas != null)
                {
                    this.GraphCanvas.GraphCanvasSizeChanged -= graphCanvas_GraphCanvasSizeChanged;
                    this.GraphCanvas.MouseUp -= graphCanvas_MouseUp;
                }
                _graphCanvas = value;
                if (_graphCanvas != null)
                {
                    this.GraphCanvas.GraphCanvasSizeChanged += graphCanvas_GraphCanvasSizeChanged;
                    this.GraphCanvas.MouseUp += graphCanvas_MouseUp;
                }
            }
        }
        private DSPAGCGraphCanvas _graphCanvas;
        /// <summary>
        /// These template parts stay null when the template lacks the named element, so callers
        /// check them before use.
        /// </summary>
        internal ItemsControl InputLabelItems { get; set; }
        internal ItemsControl OutputLabelItems { get; set; }
        internal DSPHorizontalGrabber ThresholdGrab { get; set; }
        internal DSPVerticalGrabber MaximumGainGrab { get; set; }
        internal DSPHorizontalGrabber TargetGrab { get; set; }
        /// <summary>
        /// MeterRight shows MeterRightValue and Meter shows MeterValue, each after conversion by
        /// MeterAGCCalculator.
        /// </summary>
        internal DSPGraphMeter MeterRight { get; set; }
        internal DSPGraphMeter Meter { get; set; }


        #endregion

        #region dependency property

        /// <summary>
        /// Defaults to null; the constructor sets a brush. Each change is copied onto both meters
        /// by UpdateMeterColor.
        /// </summary>
        public static readonly DependencyProperty MeterForegroundProperty =
        DependencyProperty.Register("MeterForeground", typeof(Brush), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMeterForegroundChanged)));
        public Brush MeterForeground
        {
            get { return (Brush)GetValue(MeterForegroundProperty); }
            set { SetValue(MeterForegroundProperty, value); }
        }

        public static readonly DependencyProperty MeterBackgroundProperty =
            DependencyProperty.Register("MeterBackground", typeof(Brush), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMeterBackgroundChanged)));
        public Brush MeterBackground
        {
            get { return (Brush)GetValue(MeterBackgroundProperty); }
            set { SetValue(MeterBackgroundProperty, value); }
        }

        public static readonly DependencyProperty MeterIsEnabledProperty =
            DependencyProperty.Register("MeterIsEnabled", typeof(bool), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool MeterIsEnabled
        {
            get { return (bool)GetValue(MeterIsEnabledProperty); }
            set { SetValue(MeterIsEnabledProperty, value); }
        }

        /// <summary>
        /// Each change recomputes the left meter's displayed level from the current parameters. A
        /// parameter change alone does not refresh the meter; it updates on the next meter value.
        /// </summary>
        public static readonly DependencyProperty MeterValueProperty =
            DependencyProperty.Register("MeterValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMeterValueChanged)));
        public double MeterValue
        {
            get { return (double)GetValue(MeterValueProperty); }
            set { SetValue(MeterValueProperty, value); }
        }

        public static readonly DependencyProperty MeterRightValueProperty =
            DependencyProperty.Register("MeterRightValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMeterRightValueChanged)));
        public double MeterRightValue
        {
            get { return (double)GetValue(MeterRightValueProperty); }
            set { SetValue(MeterRightValueProperty, value); }
        }

        /// <summary>
        /// Read only when a meter value changes, where it is passed to
        /// MeterAGCCalculator.GetOutput.
        /// </summary>
        public static readonly DependencyProperty IsBypassedProperty =
            DependencyProperty.Register("IsBypassed", typeof(bool), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool IsBypassed
        {
            get { return (bool)GetValue(IsBypassedProperty); }
            set { SetValue(IsBypassedProperty, value); }
        }

        /// <summary>
        /// Clamped between ThresholdMin and the X of the window-bottom point. Its change callback
        /// copies it into ThresholdActualValue, and that property's callback copies it back. A
        /// dependency property raises no change when the new value equals the old one, so this
        /// round trip stops after one pass.
        /// </summary>
        public static readonly DependencyProperty ThresholdValueProperty =
            DependencyProperty.Register("ThresholdValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnThresholdValueChanged), new CoerceValueCallback(CoerceThresholdValue)));
        public double ThresholdValue
        {
            get { return (double)GetValue(ThresholdValueProperty); }
            set { SetValue(ThresholdValueProperty, value); }
        }

        /// <summary>
        /// The change callback of this mirror, not of ThresholdValue, recomputes
        /// MaximumGainTopValue and refreshes the display.
        /// </summary>
        public static readonly DependencyProperty ThresholdActualValueProperty =
            DependencyProperty.Register("ThresholdActualValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnThresholdActualValueChanged), new CoerceValueCallback(CoerceThresholdActualValue)));
        public double ThresholdActualValue
        {
            get { return (double)GetValue(ThresholdActualValueProperty); }
            set { SetValue(ThresholdActualValueProperty, value); }
        }

        /// <summary>
        /// The absolute output level reached at maximum gain, equal to ThresholdValue +
        /// MaximumGainValue; the maximum-gain grabber edits this value. It defaults to -12 like
        /// MaximumGainValue, so the two agree only while the threshold is 0.
        /// </summary>
        public static readonly DependencyProperty MaximumGainTopValueProperty =
            DependencyProperty.Register("MaximumGainTopValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(-12d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMaximumGainTopValueChanged), new CoerceValueCallback(CoerceMaximumGainTopValue)));
        public double MaximumGainTopValue
        {
            get { return (double)GetValue(MaximumGainTopValueProperty); }
            set { SetValue(MaximumGainTopValueProperty, value); }
        }

        /// <summary>
        /// Gain relative to the threshold, clamped to MaximumGainMin..MaximumGainMax. Each change
        /// rewrites MaximumGainTopValue, whose own callback writes the gain back.
        /// </summary>
        public static readonly DependencyProperty MaximumGainValueProperty =
            DependencyProperty.Register("MaximumGainValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(-12d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnMaximumGainValueChanged), new CoerceValueCallback(CoerceMaximumGainValue)));
        public double MaximumGainValue
        {
            get { return (double)GetValue(MaximumGainValueProperty); }
            set { SetValue(MaximumGainValueProperty, value); }
        }

        /// <summary>
        /// UpdateChildControlValues rewrites this on every parameter refresh as the window-bottom Y
        /// minus ThresholdValue, so values set from outside are replaced.
        /// </summary>
        public static readonly DependencyProperty MaximumGainMaxProperty =
            DependencyProperty.Register("MaximumGainMax", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double MaximumGainMax
        {
            get { return (double)GetValue(MaximumGainMaxProperty); }
            set { SetValue(MaximumGainMaxProperty, value); }
        }

        public static readonly DependencyProperty MaximumGainMinProperty =
            DependencyProperty.Register("MaximumGainMin", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double MaximumGainMin
        {
            get { return (double)GetValue(MaximumGainMinProperty); }
            set { SetValue(MaximumGainMinProperty, value); }
        }

        /// <summary>
        /// Clamped to TargetMin..TargetMax. Each change recomputes WindowTop and WindowBottom as
        /// TargetValue ± WindowValue / 2; for example, target -20 with window 6 gives a top of -17
        /// and a bottom of -23.
        /// </summary>
        public static readonly DependencyProperty TargetValueProperty =
            DependencyProperty.Register("TargetValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnTargetValueChanged), new CoerceValueCallback(CoerceTargetValue)));
        public double TargetValue
        {
            get { return (double)GetValue(TargetValueProperty); }
            set { SetValue(TargetValueProperty, value); }
        }

        /// <summary>
        /// Mirror of TargetValue with a stricter lower bound, so that the bottom of the window
        /// never falls below the maximum-gain output level.
        /// </summary>
        public static readonly DependencyProperty TargetActualValueProperty =
            DependencyProperty.Register("TargetActualValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnTargetActualValueChanged), new CoerceValueCallback(CoerceTargetActualValue)));
        public double TargetActualValue
        {
            get { return (double)GetValue(TargetActualValueProperty); }
            set { SetValue(TargetActualValueProperty, value); }
        }

        public static readonly DependencyProperty TargetMaxProperty =
            DependencyProperty.Register("TargetMax", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double TargetMax
        {
            get { return (double)GetValue(TargetMaxProperty); }
            set { SetValue(TargetMaxProperty, value); }
        }

        public static readonly DependencyProperty TargetMinProperty =
            DependencyProperty.Register("TargetMin", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double TargetMin
        {
            get { return (double)GetValue(TargetMinProperty); }
            set { SetValue(TargetMinProperty, value); }
        }

        /// <summary>
        /// Defaults to yellow. A new brush from this color is pushed to the canvas on every change
        /// and when the template is applied.
        /// </summary>
        public static readonly DependencyProperty WindowColorProperty =
            DependencyProperty.Register("WindowColor", typeof(Color), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(Colors.Yellow,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnWindowColorChanged)));
        public Color WindowColor
        {
            get { return (Color)GetValue(WindowColorProperty); }
            set { SetValue(WindowColorProperty, value); }
        }

        /// <summary>
        /// Full height of the target window in dB, centred on TargetValue and clamped to
        /// WindowMin..WindowMax.
        /// </summary>
        public static readonly DependencyProperty WindowValueProperty =
            DependencyProperty.Register("WindowValue", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnWindowValueChanged), new CoerceValueCallback(CoerceWindowValue)));
        public double WindowValue
        {
            get { return (double)GetValue(WindowValueProperty); }
            set { SetValue(WindowValueProperty, value); }
        }

        /// <summary>
        /// Neither this nor WindowMin has a change callback, so changing them does not re-clamp the
        /// current WindowValue until WindowValue is set again.
        /// </summary>
        public static readonly DependencyProperty WindowMaxProperty =
            DependencyProperty.Register("WindowMax", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.None));
        public double WindowMax
        {
            get { return (double)GetValue(WindowMaxProperty); }
            set { SetValue(WindowMaxProperty, value); }
        }

        public static readonly DependencyProperty WindowMinProperty =
            DependencyProperty.Register("WindowMin", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.None));
        public double WindowMin
        {
            get { return (double)GetValue(WindowMinProperty); }
            set { SetValue(WindowMinProperty, value); }
        }

        /// <summary>
        /// Derived value written only by the target and window callbacks, as TargetValue +
        /// WindowValue / 2.
        /// </summary>
        public static readonly DependencyProperty WindowTopProperty =
            DependencyProperty.Register("WindowTop", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.None));
        public double WindowTop
        {
            get { return (double)GetValue(WindowTopProperty); }
            set { SetValue(WindowTopProperty, value); }
        }

        /// <summary>
        /// A window edge position set from the canvas side. It is clamped around TargetValue, and
        /// its change turns the distance from the target back into WindowValue.
        /// </summary>
        public static readonly DependencyProperty WindowTopCanvasProperty =
            DependencyProperty.Register("WindowTopCanvas", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnWindowTopCanvasChanged), new CoerceValueCallback(CoerceWindowTopCanvas)));
        public double WindowTopCanvas
        {
            get { return (double)GetValue(WindowTopCanvasProperty); }
            set { SetValue(WindowTopCanvasProperty, value); }
        }

        /// <summary>
        /// Read by OnThresholdActualValueChanged as the ceiling for MaximumGainTopValue.
        /// </summary>
        public static readonly DependencyProperty WindowBottomProperty =
            DependencyProperty.Register("WindowBottom", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.None));
        public double WindowBottom
        {
            get { return (double)GetValue(WindowBottomProperty); }
            set { SetValue(WindowBottomProperty, value); }
        }

        public static readonly DependencyProperty WindowBottomCanvasProperty =
            DependencyProperty.Register("WindowBottomCanvas", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnWindowBottomCanvasChanged), new CoerceValueCallback(CoerceWindowBottomCanvas)));
        public double WindowBottomCanvas
        {
            get { return (double)GetValue(WindowBottomCanvasProperty); }
            set { SetValue(WindowBottomCanvasProperty, value); }
        }

        /// <summary>
        /// The default brush has zero alpha, so it shows nothing until a visible brush is set.
        /// </summary>
        public static readonly DependencyProperty WindowAreaColorProperty =
            DependencyProperty.Register("WindowAreaColor", typeof(SolidColorBrush), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
                FrameworkPropertyMetadataOptions.None));
        public SolidColorBrush WindowAreaColor
        {
            get { return (SolidColorBrush)GetValue(WindowAreaColorProperty); }
            set { SetValue(WindowAreaColorProperty, value); }
        }

        /// <summary>
        /// InputMax and InputMin set the dB range of both axes. A change to either builds a new
        /// CurveCalculator and transformer and redraws everything.
        /// </summary>
        public static readonly DependencyProperty InputMaxProperty =
            DependencyProperty.Register("InputMax", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnInputMaxValueChanged)));
        public double InputMax
        {
            get { return (double)GetValue(InputMaxProperty); }
            set { SetValue(InputMaxProperty, value); }
        }

        public static readonly DependencyProperty InputMinProperty =
            DependencyProperty.Register("InputMin", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnInputMinValueChanged)));
        public double InputMin
        {
            get { return (double)GetValue(InputMinProperty); }
            set { SetValue(InputMinProperty, value); }
        }

        /// <summary>
        /// When true, both axes use a square of side min(width, height); when false, each axis
        /// fills its own canvas dimension.
        /// </summary>
        public static readonly DependencyProperty IsInputOutputSameScaleProperty =
            DependencyProperty.Register("IsInputOutputSameScale", typeof(bool), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnIsInputOutputSameScaleValueChanged)));
        public bool IsInputOutputSameScale
        {
            get { return (bool)GetValue(IsInputOutputSameScaleProperty); }
            set { SetValue(IsInputOutputSameScaleProperty, value); }
        }

        /// <summary>
        /// Kept equal to the window-bottom X by UpdateChildControlValues. CoerceThresholdValue
        /// reads the bottom point directly rather than this property.
        /// </summary>
        public static readonly DependencyProperty ThresholdMaxProperty =
            DependencyProperty.Register("ThresholdMax", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double ThresholdMax
        {
            get { return (double)GetValue(ThresholdMaxProperty); }
            set { SetValue(ThresholdMaxProperty, value); }
        }

        public static readonly DependencyProperty ThresholdMinProperty =
            DependencyProperty.Register("ThresholdMin", typeof(double), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(0d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double ThresholdMin
        {
            get { return (double)GetValue(ThresholdMinProperty); }
            set { SetValue(ThresholdMinProperty, value); }
        }

        public static readonly DependencyProperty IsStereoProperty =
            DependencyProperty.Register("IsStereo", typeof(bool), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool IsStereo
        {
            get { return (bool)GetValue(IsStereoProperty); }
            set { SetValue(IsStereoProperty, value); }
        }

        public static readonly DependencyProperty GrabberThumbStyleProperty =
            DependencyProperty.Register("GrabberThumbStyle", typeof(Style), typeof(DSPAGCGraph),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Style GrabberThumbStyle
        {
            get { return (Style)GetValue(GrabberThumbStyleProperty); }
            set { SetValue(GrabberThumbStyleProperty, value); }
        }
        #endregion

        #endregion

        #region instance function override

        /// <summary>
        /// Called when application of template.
        /// when editor instance initial.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Assigning through the GraphCanvas setter also hooks the canvas size and mouse-up
            // events.
            this.GraphCanvas = this.GetTemplateChild("PART_GraphCanvas") as DSPAGCGraphCanvas;
            this.ThresholdGrab = this.GetTemplateChild("PART_ThresholdGrabber") as DSPHorizontalGrabber;
            this.MaximumGainGrab = this.GetTemplateChild("PART_MaximumGainGrabber") as DSPVerticalGrabber;
            this.TargetGrab = this.GetTemplateChild("PART_TargetGrabber") as DSPHorizontalGrabber;
            this.InputLabelPanel = this.GetTemplateChild("PART_InputLabelPanel") as StackPanel;
            this.InputLabelItems = this.GetTemplateChild("PART_InputLabelItems") as ItemsControl;
            // Each name here must match the element name in the control template exactly,
            // including "PART_OuputLabelItems"; any mismatch leaves that reference null.
            this.OutputLabelItems = this.GetTemplateChild("PART_OuputLabelItems") as ItemsControl;
            this.Meter = this.GetTemplateChild("PART_Meter") as DSPGraphMeter;
            this.MeterRight = this.GetTemplateChild("PART_MeterRight") as DSPGraphMeter;

            if (GraphCanvas != null)
            {
                // Grid line positions are taken once, from the calculator present when the
                // template is applied.
                this.GraphCanvas.HGridYLocations = this.CurveCalculator.GetHorizontalGridYLocations();
                this.GraphCanvas.VGridXLocations = this.CurveCalculator.GetVerticalGridXLocations();
                this.GraphCanvas.WindowColorBrush = new SolidColorBrush(WindowColor);
            }

            // UpdateAll needs the canvas and grabbers found above to build the transformer and
            // place the controls.
            UpdateAll();

            // The brushes set in the constructor could not reach the meters then, so they are
            // applied now that the meters exist.
            UpdateMeterColor();
        }

        /// <summary>
        /// Called when canvas size changed event handle.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Arg object</param>
        void graphCanvas_GraphCanvasSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Passes the size-change arguments to the command as its parameter before raising it,
            // and then rebuilds the layout for the new size.
            this.CommandParameter = e;
            this.RaiseCommand();

            OnGraphCanvasSizeChanged();
        }

        /// <summary>
        /// Mouse up event handler.
        /// Resets the cursor to arrow.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Arg object</param>
        void graphCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            GraphCanvas.Cursor = Cursors.Arrow;
        }
        #endregion

        #region property change callback function override

        /// <summary>
        /// The four meter callbacks below ignore objects that are not a DSPAGCGraph and forward the
        /// change to the matching instance method.
        /// </summary>
        private static void OnMeterForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.UpdateMeterColor();
            }
        }

        private static void OnMeterBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.UpdateMeterColor();
            }
        }

        private static void OnMeterValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.UpdateMeterOutputLevel();
            }
        }

        private static void OnMeterRightValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.UpdateMeterOutputLevelRight();
            }
        }

        /// <summary>
        /// ThresholdMin and ThresholdMax register no coerce callbacks, so re-coercing them leaves
        /// their values as set.
        /// </summary>
        private static void OnThresholdValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update main control max and min range.
            d.CoerceValue(ThresholdMinProperty);
            d.CoerceValue(ThresholdMaxProperty);
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.ThresholdActualValue = graph.ThresholdValue;
            }
        }

        /// <summary>
        /// During coercion, graph.ThresholdValue still returns the stored value from before this
        /// change, so the bottom point reflects the old threshold. Bounds: with ThresholdMin -60
        /// and a bottom X of -30, a request of -25 becomes -30 and -70 becomes -60. The upper check
        /// runs last, so it wins if the bottom X is below ThresholdMin.
        /// </summary>
        private static object CoerceThresholdValue(DependencyObject d, object value)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)value;

            // Coerce base on bottom point.
            Point bottomPoint = graph.CurveCalculator.GetPointAtWindowBottom(graph.ThresholdValue, graph.MaximumGainValue, graph.TargetValue, graph.WindowValue);

            if (temp < graph.ThresholdMin)
            {
                temp = graph.ThresholdMin;
            }

            if (temp > bottomPoint.X)
            {
                temp = bottomPoint.X;
            }

            return temp;
        }

        private static void OnThresholdActualValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update main control max and min range.
            d.CoerceValue(ThresholdMinProperty);
            d.CoerceValue(ThresholdMaxProperty);
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Mirrors back into ThresholdValue; when the values already match, no further
                // change is raised.
                graph.ThresholdValue = graph.ThresholdActualValue;

                // Update the minimum value.
                double minValue = graph.ThresholdValue + graph.MaximumGainValue;

                if (minValue > graph.WindowBottom)
                {
                    minValue = graph.WindowBottom;
                }

                if (graph.MaximumGainTopValue != minValue)
                {
                    graph.MaximumGainTopValue = minValue;
                }
            }

            HandleParametersChange(d);
        }

        /// <summary>
        /// Same bounds as CoerceThresholdValue, but the minimum is applied first, so the
        /// bottom-point cap wins when the two conflict.
        /// </summary>
        private static object CoerceThresholdActualValue(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;

            if (temp < graph.ThresholdMin)
            {
                temp = graph.ThresholdMin;
            }

            // Coerce base on bottom point.
            Point bottomPoint = graph.CurveCalculator.GetPointAtWindowBottom(graph.ThresholdValue, graph.MaximumGainValue, graph.TargetValue, graph.WindowValue);

            if (temp > bottomPoint.X)
            {
                temp = bottomPoint.X;
            }

            return temp;
        }

        /// <summary>
        /// Turns the absolute level back into relative gain, for example top -30 with threshold -50
        /// gives 20. The equality check skips a redundant write that would restart the mirror loop.
        /// </summary>
        private static void OnMaximumGainTopValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            double temp = (double)e.NewValue - graph.ThresholdValue;
            if (graph.MaximumGainValue != temp)
            {
                graph.MaximumGainValue = temp;
            }

            HandleParametersChange(d);
        }

        /// <summary>
        /// Keeps the maximum-gain level between the threshold, which means a relative gain of at
        /// least 0, and the Y of the window-bottom point.
        /// </summary>
        private static object CoerceMaximumGainTopValue(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;

            // Coerce from threshold.
            if (temp < graph.ThresholdValue)
            {
                temp = graph.ThresholdValue;
            }

            Point bottomPoint = graph.CurveCalculator.GetPointAtWindowBottom(graph.ThresholdValue, graph.MaximumGainValue, graph.TargetValue, graph.WindowValue);

            if (temp > bottomPoint.Y)
            {
                temp = bottomPoint.Y;
            }

            // This runs inside coercion, so the refresh sees the previously stored
            // MaximumGainTopValue; the change callback refreshes again once the new value is
            // stored.
            HandleParametersChange(d);

            return temp;
        }

        private static void OnMaximumGainValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(MaximumGainMinProperty);
            d.CoerceValue(MaximumGainMaxProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Rebuilds the absolute level from the new gain, for example -50 + 20 = -30. That
                // level goes through its own coercion, which can clamp it, and its callback then
                // writes the clamped gain back here.
                graph.MaximumGainTopValue = graph.ThresholdValue + (double)e.NewValue;
            }

            HandleParametersChange(d);
        }

        /// <summary>
        /// Bounds are applied in order, minimum then maximum, so MaximumGainMax decides the result
        /// when the two overlap. UpdateChildControlValues keeps MaximumGainMax equal to the bottom
        /// Y minus the threshold.
        /// </summary>
        private static object CoerceMaximumGainValue(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;

            // Coerce from min.
            if (temp < graph.MaximumGainMin)
            {
                temp = graph.MaximumGainMin;
            }

            // Coerce from max.
            if (temp > graph.MaximumGainMax)
            {
                temp = graph.MaximumGainMax;
            }

            return temp;
        }

        /// <summary>
        /// This callback does not refresh the display itself; copying into TargetActualValue
        /// triggers that property's callback, which does.
        /// </summary>
        private static void OnTargetValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update max and min range.
            d.CoerceValue(TargetMinProperty);
            d.CoerceValue(TargetMaxProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.WindowTop = graph.TargetValue + graph.WindowValue / 2d;
                graph.WindowBottom = graph.TargetValue - graph.WindowValue / 2d;
                graph.TargetActualValue = graph.TargetValue;
            }
        }

        /// <summary>
        /// Clamps to TargetMin..TargetMax; if the two overlap, TargetMax wins because it is applied
        /// last.
        /// </summary>
        private static object CoerceTargetValue(DependencyObject d, object baseValue)
        {
            double temp = (double)baseValue;

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Coerce from min.
                if (temp < graph.TargetMin)
                {
                    temp = graph.TargetMin;
                }

                // Coerce from max.
                if (temp > graph.TargetMax)
                {
                    temp = graph.TargetMax;
                }
            }

            // Runs inside coercion, before the new target is stored, so this refresh uses the
            // previous TargetValue.
            HandleParametersChange(d);

            return temp;
        }

        private static void OnTargetActualValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update max and min range.
            d.CoerceValue(TargetMinProperty);
            d.CoerceValue(TargetMaxProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // These use TargetValue before the copy on the next line. When TargetActualValue
                // is set directly, the edges are first computed from the old target, then
                // recomputed by OnTargetValueChanged once the copy lands.
                graph.WindowTop = graph.TargetValue + graph.WindowValue / 2d;
                graph.WindowBottom = graph.TargetValue - graph.WindowValue / 2d;
                graph.TargetValue = graph.TargetActualValue;
            }

            HandleParametersChange(d);
        }

        /// <summary>
        /// Raises the lower bound so that the window bottom stays at or above the maximum-gain
        /// level. For example, with TargetMin -40, MaximumGainTopValue -30 and window 8, the
        /// minimum is max(-40, -26) = -26. TargetMax is applied last and wins if it is lower.
        /// </summary>
        private static object CoerceTargetActualValue(DependencyObject d, object baseValue)
        {
            double temp = (double)baseValue;

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Coerce from min.
                double minValue = Math.Max(graph.TargetMin, graph.MaximumGainTopValue + graph.WindowValue / 2d);
                if (temp < minValue)
                {
                    temp = minValue;
                }

                // Coerce from max.
                if (temp > graph.TargetMax)
                {
                    temp = graph.TargetMax;
                }
            }

            HandleParametersChange(d);

            return temp;
        }

        private static void OnWindowColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null && graph.GraphCanvas != null)
            {
                // A new brush is created on every change rather than modifying the canvas's
                // existing one.
                graph.GraphCanvas.WindowColorBrush = new SolidColorBrush(graph.WindowColor);
            }
        }

        private static void OnWindowValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update max and min range.
            d.CoerceValue(WindowMinProperty);
            d.CoerceValue(WindowMaxProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;

            // Keeps the window centred on the target; for example, target -20 with window 10 gives
            // a top of -15 and a bottom of -25.
            graph.WindowTop = graph.TargetValue + graph.WindowValue / 2d;
            graph.WindowBottom = graph.TargetValue - graph.WindowValue / 2d;

            HandleParametersChange(d);
        }

        /// <summary>
        /// Minimum first, then maximum, so WindowMax wins if WindowMin is larger.
        /// </summary>
        private static object CoerceWindowValue(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;

            // Coerce from min.
            if (temp < graph.WindowMin)
            {
                temp = graph.WindowMin;
            }

            // Coerce from max.

            if (temp > graph.WindowMax)
            {
                temp = graph.WindowMax;
            }

            return temp;
        }

        private static void OnWindowTopCanvasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Re-coercing both edge properties inside the change callback re-applies their clamps
            // against the current target and gain.
            d.CoerceValue(WindowTopCanvasProperty);
            d.CoerceValue(WindowBottomCanvasProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Half-height to full height, rounded to one decimal: target -20 with top -16.96
                // gives |−3.04| × 2 = 6.08, stored as 6.1. Abs lets the top edge be dragged either
                // above or below the target.
                graph.WindowValue = Math.Round(Math.Abs(graph.TargetValue - graph.WindowTopCanvas) * 2, 1);
            }
        }

        private static object CoerceWindowTopCanvas(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;
            // The half-window is limited both by WindowMax / 2 and by the distance from the target
            // down to Threshold + MaximumGain. For example, WindowMax 20, target -20 and a gain
            // level of -30 allow -30..-10, while a gain level of -25 allows only -25..-15. If the
            // target is below the gain level, remainValue is negative and the upper check decides
            // the result.
            double remainValue = Math.Min(graph.WindowMax / 2, graph.TargetValue - (graph.ThresholdValue + graph.MaximumGainValue));
            double maxWindowTopValue = graph.TargetValue + remainValue;
            double minWindowTopValue = graph.TargetValue - remainValue;

            if (temp < minWindowTopValue)
            {
                temp = minWindowTopValue;
            }
            if (temp > maxWindowTopValue)
            {
                temp = maxWindowTopValue;
            }

            return temp;
        }

        private static void OnWindowBottomCanvasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(WindowTopCanvasProperty);
            d.CoerceValue(WindowBottomCanvasProperty);

            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // Same conversion as for the top edge: with target -20 and bottom -23, the window
                // becomes 6.0.
                graph.WindowValue = Math.Round(Math.Abs(graph.TargetValue - graph.WindowBottomCanvas) * 2, 1);
            }
        }

        private static object CoerceWindowBottomCanvas(DependencyObject d, object baseValue)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            double temp = (double)baseValue;
            // Uses the same symmetric range around the target as CoerceWindowTopCanvas, so either
            // edge can move within the same limits.
            double remainValue = Math.Min(graph.WindowMax / 2, graph.TargetValue - (graph.ThresholdValue + graph.MaximumGainValue));
            double maxWindowTopValue = graph.TargetValue + remainValue;
            double minWindowTopValue = graph.TargetValue - remainValue;

            if (temp < minWindowTopValue)
            {
                temp = minWindowTopValue;
            }
            if (temp > maxWindowTopValue)
            {
                temp = maxWindowTopValue;
            }

            return temp;
        }

        private static void OnInputMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnInputMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// Switching between square and full-canvas layout changes the transformer, grabber widths
        /// and label width, so everything is rebuilt.
        /// </summary>
        private static void OnIsInputOutputSameScaleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                graph.UpdateAll();
            }
        }
        #endregion

        #region function

        private void OnGraphCanvasSizeChanged()
        {
            UpdateAll();
        }

        /// <summary>
        /// Shared by the change and coerce callbacks, so every parameter edit refreshes the limits,
        /// grabbers and curve.
        /// </summary>
        private static void HandleParametersChange(DependencyObject d)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;

            if (graph != null)
            {
                graph.UpdateParameters();
            }
        }

        private static void HandleBounderyValueChange(DependencyObject d)
        {
            DSPAGCGraph graph = d as DSPAGCGraph;
            if (graph != null)
            {
                // The calculator must be replaced before UpdateAll so that the labels and curve
                // use the new range.
                graph.UpdateCurveCalculator();
                graph.UpdateAll();
            }
        }

        void UpdateCurveCalculator()
        {
            // The output range is taken from InputMax and InputMin as well, so both axes cover the
            // same dB span.
            this.CurveCalculator = new CurveAGCCalculator(this.InputMax, this.InputMin, this.InputMax, this.InputMin);

            // Refreshes the labels even when no canvas exists yet, since UpdateAll does nothing
            // without one.
            UpdateInputOutputLabels();
        }

        /// <summary>
        /// Called when something changes.
        /// After update it. update all.
        /// </summary>
        void UpdateAll()
        {
            // Without a canvas there is no size to scale to, so Trans keeps its previous value.
            if (GraphCanvas != null)
            {
                // Update Curve
                if (this.IsInputOutputSameScale)
                {
                    // Both axes use the shorter canvas side; a 400×300 canvas gives a 300×300
                    // plot, so a dB step has the same length on both axes.
                    this.Trans = new CanvasCompressorLimitorTransformer(this.InputMax, this.InputMin, this.InputMax, this.InputMin);

                    // Lock a ratio.
                    this.Trans.ConvertRatio(Math.Min(GraphCanvas.GraphCanvasWidth, GraphCanvas.GraphCanvasHeight), Math.Min(GraphCanvas.GraphCanvasWidth, GraphCanvas.GraphCanvasHeight));
                }
                else
                {
                    this.Trans = new CanvasCompressorLimitorTransformer(this.InputMax, this.InputMin, this.InputMax, this.InputMin);

                    // Used a full canvas.
                    this.Trans.ConvertRatio(GraphCanvas.GraphCanvasWidth, GraphCanvas.GraphCanvasHeight);
                }

                UpdateInputLabelWidth();
                UpdateInputOutputLabels();

                // Other
                this.UpdateParameters();

                // Meter
                if (this.Meter != null)
                {
                    // The meters get the same transformer instance so their levels line up with
                    // the graph axes.
                    this.Meter.Trans = this.Trans;
                }
                if (this.MeterRight != null)
                {
                    this.MeterRight.Trans = this.Trans;
                }
            }
        }

        /// <summary>
        /// Called when parameters are changed or range changed.
        /// It's update a part of UI, that define a from parameters position.
        /// </summary>
        private void UpdateParameters()
        {
            // Order matters: the limits derived from the bottom point are refreshed first, then
            // the grabbers are placed, then the curve is drawn from the same parameter values.
            UpdateChildControlValues();
            UpdateChildControlLocations();
            AddCurve();
        }

        private void UpdateChildControlValues()
        {
            CurveAGCCalculator calc = this.CurveCalculator;
            if (GraphCanvas != null && calc != null)
            {
                // The bottom point's X caps the threshold and its Y caps Threshold + MaximumGain.
                // For example, a point of (-30, -23) with threshold -50 gives ThresholdMax -30 and
                // MaximumGainMax 27.
                Point bottomPoint = calc.GetPointAtWindowBottom(ThresholdValue, MaximumGainValue, TargetValue, WindowValue);

                ThresholdMax = bottomPoint.X;
                MaximumGainMax = bottomPoint.Y - ThresholdValue;
            }
        }

        /// <summary>
        ///  Called when parameters location change to update position in the canvas. 
        /// </summary>
        private void UpdateChildControlLocations()
        {
            // The threshold and target grabbers are horizontal bars placed by their top margin at
            // the canvas Y of their values; the maximum-gain grabber is a vertical bar placed by
            // its left margin at the canvas X of the threshold.
            if (Trans != null && ThresholdGrab != null && MaximumGainGrab != null)
            {
                ThresholdGrab.Margin = new Thickness(0, Trans.GetCanvasYAxisValue(ThresholdValue), 0, 0);
                TargetGrab.Margin = new Thickness(0, Trans.GetCanvasYAxisValue(TargetValue), 0, 0);

                if (this.IsInputOutputSameScale)
                {
                    // In square mode the bars are left-aligned and only as wide as the square
                    // plot, so they do not extend past its right edge.
                    ThresholdGrab.HorizontalAlignment = HorizontalAlignment.Left;
                    MaximumGainGrab.HorizontalAlignment = HorizontalAlignment.Left;
                    TargetGrab.HorizontalAlignment = HorizontalAlignment.Left;

                    double minWidth = Math.Min(GraphCanvas.GraphCanvasWidth, GraphCanvas.GraphCanvasHeight);
                    ThresholdGrab.Width = minWidth;
                    TargetGrab.Width = minWidth;

                    MaximumGainGrab.Margin = new Thickness(Trans.GetCanvasXAxisValue(ThresholdValue), 0, 0, 0);
                }
                else
                {
                    ThresholdGrab.HorizontalAlignment = HorizontalAlignment.Stretch;
                    TargetGrab.HorizontalAlignment = HorizontalAlignment.Stretch;
                    MaximumGainGrab.HorizontalAlignment = HorizontalAlignment.Stretch;

                    // NaN width means automatic width, which lets the Stretch alignment fill the
                    // canvas.
                    ThresholdGrab.Width = double.NaN;
                    TargetGrab.Width = double.NaN;

                    MaximumGainGrab.Margin = new Thickness(Trans.GetCanvasXAxisValue(ThresholdValue), 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Update input label width.
        /// It's based on whether input and output is same scale.
        /// </summary>
        private void UpdateInputLabelWidth()
        {
            if (GraphCanvas != null)
            {
                if (this.IsInputOutputSameScale)
                {
                    // Keeps the input labels aligned with the plot: square-side width in square
                    // mode, full width otherwise.
                    InputLabelPanel.HorizontalAlignment = HorizontalAlignment.Left;
                    InputLabelPanel.Width = Math.Min(GraphCanvas.GraphCanvasWidth, GraphCanvas.GraphCanvasHeight);
                }
                else
                {
                    InputLabelPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    InputLabelPanel.Width = double.NaN;
                }
            }
        }

        /// <summary>
        /// Update input and output label visible texts based on range.
        /// </summary>
        private void UpdateInputOutputLabels()
        {
            // Clearing and refilling the same collections lets a bound ItemsControl update without
            // being given a new source.
            InputLabels.Clear();
            OutputLabels.Clear();

            // Labels go every 10 dB, skipping the minimum and including the maximum if it lands on
            // a step. For -80..0 this gives -70, -60, …, 0. The int cast truncates toward zero, so
            // a minimum of -75.5 starts at -65.
            for (int i = (int)this.CurveCalculator.InputMin + 10; i <= this.CurveCalculator.InputMax; i += 10)
            {
                InputLabels.Add(new InputOutputLabel() { Name = i.ToString() });
            }
            // Output labels run downward from the maximum and exclude the minimum; for 0..-80 they
            // are 0, -10, …, -70.
            for (int i = (int)this.CurveCalculator.OutputMax; i > this.CurveCalculator.OutputMin; i -= 10)
            {
                OutputLabels.Add(new InputOutputLabel() { Name = i.ToString() });
            }

            if (InputLabelItems != null)
            {
                // Reassigning the same collection is harmless, and it also covers the first call
                // after the template is applied.
                InputLabelItems.ItemsSource = InputLabels;
            }
            if (OutputLabelItems != null)
            {
                OutputLabelItems.ItemsSource = OutputLabels;
            }
        }

        /// <summary>
        /// Update meter input level to output
        /// </summary>
        private void UpdateMeterOutputLevel()
        {
            if (this.Meter != null)
            {
                // The raw meter level is mapped through the AGC parameters, and the bypass flag,
                // so the meter shows the processed level.
                this.Meter.OutputLevelValue = MeterAGCCalculator.GetOutput(MeterValue, IsBypassed, ThresholdValue, MaximumGainValue, TargetValue, WindowValue);
            }
        }

        /// <summary>
        /// Update meter input level to output
        /// </summary>
        private void UpdateMeterOutputLevelRight()
        {
            if (this.MeterRight != null)
            {
                this.MeterRight.OutputLevelValue = MeterAGCCalculator.GetOutput(MeterRightValue, IsBypassed, ThresholdValue, MaximumGainValue, TargetValue, WindowValue);
            }
        }

        private void UpdateMeterColor()
        {
            // Both meters must exist; a null brush is not pushed, so the meters keep whatever they
            // had.
            if (this.MeterRight != null && this.Meter != null)
            {
                if (this.MeterBackground != null)
                {
                    this.MeterRight.Background = this.Meter.Background = MeterBackground;
                }
                if (this.MeterForeground != null)
                {
                    this.MeterRight.Foreground = this.Meter.Foreground = MeterForeground;
                }
            }
        }

        /// <summary>
        /// Add to curve
        /// </summary>
        private void AddCurve()
        {
            // TargetMax is also passed to GetAGCCurve. The points are computed even when no canvas
            // is present.
            var positions = this.CurveCalculator.GetAGCCurve(ThresholdValue, MaximumGainValue, TargetValue, TargetMax, WindowValue);

            // A new collection is built on every call, so the canvas receives a new instance
            // rather than a modified one.
            PointCollection curveCorrds = new PointCollection();

            foreach (var point in positions)
            {
                curveCorrds.Add(point);
            }

            if (GraphCanvas != null)
            {
                GraphCanvas.Curve = curveCorrds;
            }
        }
        #endregion

        #region sub class

        /// <summary>
        /// Item type for the label ItemsControls; Name holds the dB number as text.
        /// </summary>
        public class InputOutputLabel
        {
            public string Name { get; set; }
        }
        #endregion
    }
}
