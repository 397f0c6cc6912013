/*
 * Draws an automatic gain control transfer graph on a templated canvas and lets the user drag the
 * edges of a window band. OnApplyTemplate collects the named template parts and calls UpdateAll.
 * UpdateAll builds a new CanvasAGCTransformer that uses the InputMin to InputMax range for both
 * axes, scales it to the canvas size, then refreshes the background grids, the colors, the lines
 * and the mapped curve, in that order. Later changes to the target, threshold, maximum gain and
 * window values redraw only the lines, and a new Curve only refills CurveShow; both do nothing
 * until Trans exists. Mouse handlers on the template canvas show a drag line when a press lands
 * within 6 pixels of a window edge. While that drag is held, they write the value of the
 * nearer edge into WindowTopCanvas or WindowBottomCanvas.
 */
using Lanterex.Windows.Controls.Graphs.CanvasTransformer;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>
    /// Represtent canvas for the AGC Specialized Control Graph
    /// </summary>
    [TemplatePart(Name = "PART_Canvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_TargetLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_WindowLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_WindowTopLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_WindowBottomLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_MaximumGainLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_ThresholdLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_DiagonalLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_Curve", Type = typeof(Polyline))]
    [TemplatePart(Name = "PART_ThresholdGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_HLinesGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_VLinesGrid", Type = typeof(Grid))]
    class DSPAGCGraphCanvas : DSPGraphCanvasBase
    {
        #region CanvasAGCTransformer Field to transform units

        /// <summary>
        /// Converts between parameter values and canvas coordinates. It is null until the first
        /// UpdateAll, and UpdateLines, AddCurve, UpdateBackgroundGrids and OnCurveValueChanged all
        /// check for that. Every UpdateAll replaces it, so a reference held across a resize or a
        /// scale toggle goes stale.
        /// </summary>
        private CanvasAGCTransformer _trans;
        internal CanvasAGCTransformer Trans
        {
            get
            {
                return _trans;
            }
            set
            {
                if (_trans != value)
                {
                    _trans = value;
                }
            }
        }
        #endregion

        private bool _windowDragActive;

        #region canvas lines grids
       
        /// <summary>
        /// Template grid whose width UpdateBackgroundGrids forces to match its height when both
        /// axes share one scale.
        /// </summary>
        private Grid _VLinesGrid;
        protected Grid VLinesGrid
        {
            get
            {
                return _VLinesGrid;
            }
            set
            {
                if (_VLinesGrid != value)
                {
                    _VLinesGrid = value;
                }
            }
        }

        /// <summary>
        /// Template grid for horizontal lines, fetched from PART_HLinesGrid; this class reads
        /// nothing from it after OnApplyTemplate.
        /// </summary>
        private Grid _HLinesGrid;
        protected Grid HLinesGrid
        {
            get
            {
                return _HLinesGrid;
            }
            set
            {
                if (_HLinesGrid != value)
                {
                    _HLinesGrid = value;
                }
            }
        }

        /// <summary>
        /// Template grid that gets a gradient background in UpdateBackgroundColor and a top margin
        /// in UpdateBackgroundGrids.
        /// </summary>
        private Grid _thresholdGrid;
        protected Grid ThresholdGrid
        {
            get
            {
                return _thresholdGrid;
            }
            set
            {
                if (_thresholdGrid != value)
                {
                    _thresholdGrid = value;
                }
            }
        }

        /// <summary>
        /// Template canvas that owns the mouse handlers, so dragging works only while a PART_Canvas
        /// is present.
        /// </summary>
        private Canvas _agcCanvas;
        protected Canvas AgcCanvas
        {
            get
            {
                return _agcCanvas;
            }
            set
            {
                //Detach existing mouse event handlers
                if (_agcCanvas != null)
                {
                    // Unhooking the old canvas before hooking the new one keeps a re-applied
                    // template from leaving handlers on a discarded canvas. It also means that
                    // assigning the same canvas twice still leaves exactly one subscription per
                    // event.
                    _agcCanvas.MouseDown -= AgcCanvas_MouseDown;
                    _agcCanvas.MouseMove -= AgcCanvas_MouseMove;
                    _agcCanvas.MouseUp -= AgcCanvas_MouseUp;
                }

                _agcCanvas = value;

                //Attach new mouse event handlers
                if (_agcCanvas != null)
                {
                    _agcCanvas.MouseDown += AgcCanvas_MouseDown;
                    _agcCanvas.MouseMove += AgcCanvas_MouseMove;
                    _agcCanvas.MouseUp += AgcCanvas_MouseUp;
                }
            }
        }
        #endregion
        #region canvas lines
        
        /// <summary>
        /// Horizontal line spanning the full width at TargetValue, positioned by UpdateLines.
        /// </summary>
        private Line _targetLine;
        protected Line TargetLine
        {
            get
            {
                return _targetLine;
            }
            set
            {
                if (_targetLine != value)
                {
                    _targetLine = value;
                }
            }
        }

        /// <summary>
        /// Drag indicator, shown only between ActivateWindowLine and DeactivateWindowLine. It is
        /// not in the null guard of UpdateLines, so the mouse handlers rely on the template
        /// supplying it.
        /// </summary>
        private Line _windowLine;
        protected Line WindowLine
        {
            get
            {
                return _windowLine;
            }
            set
            {
                if (_windowLine != value)
                {
                    _windowLine = value;
                }
            }
        }

        /// <summary>
        /// Horizontal line at WindowTop. Its Y1 also serves as the hit-test position for dragging
        /// the top edge and as the top of WindowArea.
        /// </summary>
        private Line _windowTopLine;
        protected Line WindowTopLine
        {
            get
            {
                return _windowTopLine;
            }
            set
            {
                if (_windowTopLine != value)
                {
                    _windowTopLine = value;
                }
            }
        }

        /// <summary>
        /// Horizontal line at WindowBottom. Its Y1 is the hit-test position for the bottom edge,
        /// and UpdateWindowArea uses it to compute the height of WindowArea.
        /// </summary>
        private Line _windowBottomLine;
        protected Line WindowBottomLine
        {
            get
            {
                return _windowBottomLine;
            }
            set
            {
                if (_windowBottomLine != value)
                {
                    _windowBottomLine = value;
                }
            }
        }

        /// <summary>
        /// Rectangle filling the band between the top and bottom window lines. It is sized only
        /// from those lines' coordinates, never from WindowTop or WindowBottom directly.
        /// </summary>
        private Rectangle _windowArea;
        protected Rectangle WindowArea
        {
            get
            {
                return _windowArea;
            }
            set
            {
                if (_windowArea != value)
                {
                    _windowArea = value;
                }
            }
        }

        /// <summary>
        /// Vertical line at ThresholdValue on the X axis, spanning the full canvas height.
        /// </summary>
        private Line _thresholdLine;
        protected Line ThresholdLine
        {
            get
            {
                return _thresholdLine;
            }
            set
            {
                if (_thresholdLine != value)
                {
                    _thresholdLine = value;
                }
            }
        }

        /// <summary>
        /// Horizontal line at MaximumGainTopValue, spanning the full canvas width.
        /// </summary>
        private Line _maximumGainLine;
        protected Line MaximumGainLine
        {
            get
            {
                return _maximumGainLine;
            }
            set
            {
                if (_maximumGainLine != value)
                {
                    _maximumGainLine = value;
                }
            }
        }

        /// <summary>
        /// Line from the corner at both axis minimums to the corner at both axis maximums, redrawn
        /// whenever the lines are updated.
        /// </summary>
        private Line _diagonalLine;
        protected Line DiagonalLine
        {
            get { return _diagonalLine; }
            set
            {
                if (_diagonalLine != value)
                {
                    _diagonalLine = value;
                }
            }
        }
        #endregion
        #region curves
        /// <summary>
        /// Defines the transformation of the input to the output
        /// </summary>
        public static readonly DependencyProperty CurveProperty = DependencyProperty.Register("Curve", typeof(PointCollection), typeof(DSPAGCGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurveValueChanged));

        /// <summary>
        /// This class never assigns or reads it, even though the template lists PART_Curve; the
        /// drawn curve data lives in CurveShow.
        /// </summary>
        private Polyline _curvePolyline;
        protected Polyline CurvePolyline
        {
            get
            {
                return _curvePolyline;
            }
            set
            {
                if (_curvePolyline != value)
                {
                    _curvePolyline = value;
                }
            }
        }

        /// <summary>
        /// Defines the transformation of the input to the output
        /// </summary>
        public PointCollection Curve
        {
            get { return (PointCollection)GetValue(CurveProperty); }
            set
            {
                SetValue(CurveProperty, value);
            }
        }

        /// <summary>
        /// Canvas-coordinate copy of Curve. AddCurve clears and refills the same collection instead
        /// of replacing it, so anything holding this instance sees the new points.
        /// </summary>
        public static readonly DependencyProperty CurveShowProperty = DependencyProperty.Register("CurveShow", typeof(PointCollection), typeof(DSPAGCGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public PointCollection CurveShow
        {
            get { return (PointCollection)GetValue(CurveShowProperty); }
            set
            {
                SetValue(CurveShowProperty, value);
            }
        }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public DSPAGCGraphCanvas()
        {
            // Each instance gets its own collection here rather than a shared metadata default,
            // and AddCurve depends on it being non-null before it can refill it.
            CurveShow = new PointCollection();
        }

        static DSPAGCGraphCanvas()
        {
            // Makes WPF look up the default style keyed by this type, which is where the named
            // template parts come from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPAGCGraphCanvas), new FrameworkPropertyMetadata(typeof(DSPAGCGraphCanvas)));
        }

        /// <summary>
        /// Gets the template parts and updates all display elements
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Parts are fetched with "as", so a missing or wrongly typed part becomes null.
            // UpdateLines and UpdateBackgroundGrids skip the parts that are null, but the mouse
            // handlers use the window lines without checking them.
            base.OnApplyTemplate();
            AgcCanvas = GetTemplateChild("PART_Canvas") as Canvas;
            TargetLine = GetTemplateChild("PART_TargetLine") as Line;
            WindowLine = GetTemplateChild("PART_WindowLine") as Line;
            WindowTopLine = GetTemplateChild("PART_WindowTopLine") as Line;
            WindowBottomLine = GetTemplateChild("PART_WindowBottomLine") as Line;
            WindowArea = GetTemplateChild("PART_WindowArea") as Rectangle;
            ThresholdLine = GetTemplateChild("PART_ThresholdLine") as Line;
            MaximumGainLine = GetTemplateChild("PART_MaximumGainLine") as Line;
            DiagonalLine = GetTemplateChild("PART_DiagonalLine") as Line;
            ThresholdGrid = GetTemplateChild("PART_ThresholdGrid") as Grid;
            HLinesGrid = GetTemplateChild("PART_HLinesGrid") as Grid;
            VLinesGrid = GetTemplateChild("PART_VLinesGrid") as Grid;
            // Runs after the parts are assigned, because the first layout needs them; before this
            // point nothing is drawn.
            UpdateAll();
        }
        #region input and output parameters

        /// <summary>
        /// INPUT:The maximum input value of AGC curve
        /// </summary>
        public static readonly DependencyProperty InputMaxProperty = DependencyProperty.Register("InputMax", typeof(double), typeof(DSPAGCGraphCanvas), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// INPUT:The minimum input value of AGC curve
        /// </summary>
        public static readonly DependencyProperty InputMinProperty = DependencyProperty.Register("InputMin", typeof(double), typeof(DSPAGCGraphCanvas), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// INPUT:The maximum input value of AGC curve
        /// </summary>
        public double InputMax
        {
            get { return (double)GetValue(InputMaxProperty); }
            set { SetValue(InputMaxProperty, value); }
        }

        /// <summary>
        /// INPUT:The minimum input value of AGC curve
        /// </summary>
        public double InputMin
        {
            get { return (double)GetValue(InputMinProperty); }
            set { SetValue(InputMinProperty, value); }
        }

        /// <summary>
        /// OUTPUT:The maximum output value of target volume level in DSP
        /// </summary>
        public static readonly DependencyProperty TargetMaxProperty = DependencyProperty.Register("TargetMax", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => d.CoerceValue(TargetValueProperty)));

        /// <summary>
        /// OUTPUT:The minimum output value of target volume level in DSP
        /// </summary>
        public static readonly DependencyProperty TargetMinProperty = DependencyProperty.Register("TargetMin", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => d.CoerceValue(TargetValueProperty)));

        /// <summary>
        /// OUTPUT:The maximum output value of target volume level in DSP
        /// </summary>
        public double TargetMax
        {
            get { return (double)GetValue(TargetMaxProperty); }
            set { SetValue(TargetMaxProperty, value); }
        }

        /// <summary>
        /// OUTPUT:The minimum output value of target volume level in DSP
        /// </summary>
        public double TargetMin
        {
            get { return (double)GetValue(TargetMinProperty); }
            set { SetValue(TargetMinProperty, value); }
        }

        /// <summary>
        /// Defines the transfer curve of the Target level
        /// </summary>
        public static readonly DependencyProperty TargetValueProperty = DependencyProperty.Register("TargetValue", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnTargetValueChanged,
                        CoerceTargetValue));

        /// <summary>
        /// Runs after CoerceTargetValue has clamped the new value, then redraws all lines through
        /// HandleParametersValueChange.
        /// </summary>
        private static void OnTargetValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(TargetMinProperty);
            d.CoerceValue(TargetMaxProperty);

            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Clamps TargetValue into TargetMin to TargetMax. For example, with TargetMin -40 and
        /// TargetMax -10, a value of -50 becomes -40 and 0 becomes -10. If TargetMin is greater
        /// than TargetMax, the second check runs last, so the result is TargetMax. Changing
        /// TargetMin or TargetMax re-clamps the stored TargetValue.
        /// </summary>
        private static object CoerceTargetValue(DependencyObject d, object value)
        {
            var canvas = d as DSPAGCGraphCanvas;
            var targetvalue = (double)value;

            if (targetvalue < canvas.TargetMin) targetvalue = canvas.TargetMin;
            if (targetvalue > canvas.TargetMax) targetvalue = canvas.TargetMax;

            return targetvalue;
        }

        /// <summary>
        /// Defines the transfer curve of the Target level
        /// </summary>
        public double TargetValue
        {
            get { return (double)GetValue(TargetValueProperty); }
            set
            {
                SetValue(TargetValueProperty, value);
            }
        }


        /// <summary>
        /// OUTPUT:The window color
        /// </summary>
        public static readonly DependencyProperty WindowColorBrushProperty = DependencyProperty.Register("WindowColorBrush", typeof(SolidColorBrush), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Yellow)));

        /// <summary>
        /// OUTPUT:The window color
        /// </summary>
        public SolidColorBrush WindowColorBrush
        {
            get
            {
                return (SolidColorBrush)GetValue(WindowColorBrushProperty);
            }
            set { SetValue(WindowColorBrushProperty, value); }
        }

        /// <summary>
        /// OUTPUT:Top of the window area
        /// </summary>
        public static readonly DependencyProperty WindowTopProperty = DependencyProperty.Register("WindowTop", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnWindowTopValueChanged));

        /// <summary>
        /// OUTPUT:Top of the window area in canvas
        /// </summary>
        public static readonly DependencyProperty WindowTopCanvasProperty = DependencyProperty.Register("WindowTopCanvas", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// OUTPUT:Top of the window area
        /// </summary>
        public double WindowTop
        {
            get { return (double)GetValue(WindowTopProperty); }
            set
            {
                SetValue(WindowTopProperty, value);
            }
        }

        /// <summary>
        /// OUTPUT:Top of the window area
        /// </summary>
        public double WindowTopCanvas
        {
            get { return (double)GetValue(WindowTopCanvasProperty); }
            set
            {
                SetValue(WindowTopCanvasProperty, value);
            }
        }

        /// <summary>
        /// OUTPUT:Bottom of the window area
        /// </summary>
        public static readonly DependencyProperty WindowBottomProperty = DependencyProperty.Register("WindowBottom", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnWindowBottomValueChanged));

        /// <summary>
        /// OUTPUT:The area color of the window
        /// </summary>
        public static readonly DependencyProperty WindowAreaColorProperty = DependencyProperty.Register("WindowAreaColor",typeof(SolidColorBrush),typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0,0,0,0))));

        /// <summary>
        /// OUTPUT:Bottom of the window area in canvas
        /// </summary>
        public static readonly DependencyProperty WindowBottomCanvasProperty = DependencyProperty.Register("WindowBottomCanvas", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// OUTPUT:Bottom of the window area
        /// </summary>
        public double WindowBottom
        {
            get { return (double)GetValue(WindowBottomProperty); }
            set
            {
                SetValue(WindowBottomProperty, value);
            }
        }

        /// <summary>
        /// OUTPUT:Bottom of the window area
        /// </summary>
        public double WindowBottomCanvas
        {
            get { return (double)GetValue(WindowBottomCanvasProperty); }
            set
            {
                SetValue(WindowBottomCanvasProperty, value);
            }
        }

        /// <summary>
        /// OUTPUT:The area color of the window
        /// </summary>
        public SolidColorBrush WindowAreaColor 
        {
            get
            {
                return (SolidColorBrush)GetValue(WindowAreaColorProperty);
            }
            set { SetValue(WindowAreaColorProperty, value); }
        }

        /// <summary>
        /// OUTPUT:The maximum output value of threshold volume level in DSP
        /// </summary>
        public static readonly DependencyProperty ThresholdMaxProperty = DependencyProperty.Register("ThresholdMax", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => d.CoerceValue(ThresholdValueProperty)));

        /// <summary>
        /// OUTPUT:The minimum output value of threshold volume level in DSP
        /// </summary>
        public static readonly DependencyProperty ThresholdMinProperty = DependencyProperty.Register("ThresholdMin", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => d.CoerceValue(ThresholdValueProperty)));

        /// <summary>
        /// OUTPUT:The maximum output value of threshold volume level in DSP
        /// </summary>
        public double ThresholdMax
        {
            get { return (double)GetValue(ThresholdMaxProperty); }
            set { SetValue(ThresholdMaxProperty, value); }
        }

        /// <summary>
        /// OUTPUT:The minimum output value of threshold volume level in DSP
        /// </summary>
        public double ThresholdMin
        {
            get { return (double)GetValue(ThresholdMinProperty); }
            set { SetValue(ThresholdMinProperty, value); }
        }

        /// <summary>
        /// Where the transfer curve crosses the output axis
        /// </summary>
        public static readonly DependencyProperty ThresholdValueProperty = DependencyProperty.Register("ThresholdValue", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnThresholdValueChanged,
                        CoerceThresholdValue));

        /// <summary>
        /// Runs after CoerceThresholdValue has clamped the value, then redraws every line,
        /// including the vertical threshold line.
        /// </summary>
        private static void OnThresholdValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ThresholdMinProperty);
            d.CoerceValue(ThresholdMaxProperty);

            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Clamps ThresholdValue into ThresholdMin to ThresholdMax. For example, with a range of
        /// -60 to -20, -70 becomes -60. When the minimum exceeds the maximum, ThresholdMax wins
        /// because it is checked last.
        /// </summary>
        private static object CoerceThresholdValue(DependencyObject d, object value)
        {
            var canvas = d as DSPAGCGraphCanvas;
            var thresholdvalue = (double)value;

            if (thresholdvalue < canvas.ThresholdMin) thresholdvalue = canvas.ThresholdMin;
            if (thresholdvalue > canvas.ThresholdMax) thresholdvalue = canvas.ThresholdMax;

            return thresholdvalue;
        }

        /// <summary>
        /// Where the transfer curve crosses the output axis
        /// </summary>
        public double ThresholdValue
        {
            get { return (double)GetValue(ThresholdValueProperty); }
            set { SetValue(ThresholdValueProperty, value); }
        }

        /// <summary>
        /// Defines the transfer curve of the input value greater than the input threshold gain to output 
        /// </summary>
        public static readonly DependencyProperty MaximumGainTopValueProperty = DependencyProperty.Register("MaximumGainTopValue", typeof(double), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(0.0,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnMaximumGainTopValueChanged));

        /// <summary>
        /// Not coerced, so any value is drawn as given, even one outside the plotted range.
        /// </summary>
        private static void OnMaximumGainTopValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        } 
        /// <summary>
        /// handles windows top value changed event
        /// </summary>
        /// <param name="d">DependencyObject for Top</param>
        private static void OnWindowTopValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Like the other parameter callbacks, this redraws every line, not only the top window
            // line, and it does not touch WindowTopCanvas.
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// handles windows bottom value changed event 
        /// </summary>
        /// <param name="d">DependencyObject for Bottom</param>
        private static void OnWindowBottomValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Redraws every line, including WindowArea; WindowBottomCanvas is left unchanged.
            HandleParametersValueChange(d);
        }
        /// <summary>
        /// Updates the lines of the attached DSPAGCGraphCanvas instance when a parameter
        /// (target, threshold, max gain or window) value changes.
        /// </summary>
        /// <param name="d">DSPAGCGraphCanvas</param>
        private static void HandleParametersValueChange(DependencyObject d) 
        {
            // Property callbacks receive the base DependencyObject. The cast and null check keep a
            // wrong owner from reaching UpdateLines.
            DSPAGCGraphCanvas dSPAGCGraphCanvasInstance = d as DSPAGCGraphCanvas;

            if (dSPAGCGraphCanvasInstance != null)
            {
                dSPAGCGraphCanvasInstance.UpdateLines();
            }
        }

        /// <summary>
        /// Defines the transfer curve of the input value greater than the input threshold gain to output 
        /// </summary>
        public double MaximumGainTopValue
        {
            get { return (double)GetValue(MaximumGainTopValueProperty); }
            set { SetValue(MaximumGainTopValueProperty, value); }
        }

        /// <summary>
        /// Skipped while Trans is null. A Curve set before the template is applied is mapped later,
        /// by the AddCurve call at the end of UpdateAll.
        /// </summary>
        private static void OnCurveValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as DSPAGCGraphCanvas;
            if (c != null && c.Trans != null)
                c.AddCurve();

        }
        /// <summary>
        /// Indicates if the input and output are in the same scale
        /// </summary>
        public static readonly DependencyProperty IsInputOutputSameScaleProperty = DependencyProperty.Register("IsInputOutputSameScale", typeof(bool), typeof(DSPAGCGraphCanvas),
                new FrameworkPropertyMetadata(true,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnIsInputOutputSameScaleValueChanged));

        /// <summary>
        /// The delta value of X axis
        /// </summary>
        public static readonly DependencyProperty InputDeltaProperty = DependencyProperty.Register("InputDelta", typeof(double), typeof(DSPAGCGraphCanvas),
                        new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// The delta value of Y axis
        /// </summary>
        public static readonly DependencyProperty OutputDeltaProperty = DependencyProperty.Register("OutputDelta", typeof(double), typeof(DSPAGCGraphCanvas),
                        new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// The delta value of X axis
        /// </summary>
        public double InputDelta
        {
            get { return (double)GetValue(InputDeltaProperty); }
            set { SetValue(InputDeltaProperty, value); }
        }

        /// <summary>
        /// The delta value of Y axis
        /// </summary>
        public double OutputDelta
        {
            get { return (double)GetValue(OutputDeltaProperty); }
            set { SetValue(OutputDeltaProperty, value); }
        }

        /// <summary>
        /// Indicates if the input and output are in the same scale
        /// </summary>
        public bool IsInputOutputSameScale
        {
            get { return (bool)GetValue(IsInputOutputSameScaleProperty); }
            set { SetValue(IsInputOutputSameScaleProperty, value); }
        }
     
        /// <summary>
        /// Rebuild the graph if the value <=IsInputOutputSameScale> has changed.
        /// </summary>
        /// <param name="d">DSPAGCGraphCanvas</param>
        private static void OnIsInputOutputSameScaleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Toggling the scale mode changes how Trans is sized and how wide VLinesGrid is, so
            // the whole graph is rebuilt, not just the lines.
            DSPAGCGraphCanvas dSPAGCGraphCanvasInstance = d as DSPAGCGraphCanvas; 
            if (dSPAGCGraphCanvasInstance != null)
            {
                dSPAGCGraphCanvasInstance.UpdateAll();
            }
        }
        #endregion
        /// <summary>
        /// Handles canvap size changed event
        /// </summary>
        protected override void OnCanvasSizeChanged()
        {
            // A resize changes GraphCanvasWidth and GraphCanvasHeight, so the transformer and
            // everything positioned through it must be rebuilt.
            UpdateAll();
        }
        /// <summary>
        /// Updates all display elements
        /// </summary>
        private void UpdateAll()
        {
            // Both axes use the input range, so the output axis spans InputMin to InputMax too.
            // With the same scale, a 400 by 300 canvas is given 300 by 300 on both axes, which
            // keeps the plot square; otherwise the axes get 400 and 300 and a unit of X and a unit
            // of Y differ. Trans must exist before the grids, lines and curve are updated, because
            // each of them converts through it.
            Trans = new CanvasAGCTransformer(InputMax, InputMin, InputMax, InputMin);
            if (IsInputOutputSameScale)
            {
                Trans.ConvertRatio(Math.Min(GraphCanvasWidth, GraphCanvasHeight), Math.Min(GraphCanvasWidth, GraphCanvasHeight));
            }
            else
            {
                Trans.ConvertRatio(GraphCanvasWidth, GraphCanvasHeight);
            }
            UpdateBackgroundGrids();
            UpdateBackgroundColor();

            UpdateLines();
            AddCurve();
        }
        /// <summary>
        /// Updates canvas  lines location and size information
        /// </summary>
        private void UpdateLines()
        {
            // Every line used below must exist. A partial template therefore leaves all lines
            // untouched, rather than drawing only some of them.
            if (Trans != null && TargetLine != null && WindowTopLine != null && WindowBottomLine != null 
                    && ThresholdLine != null && MaximumGainLine != null && DiagonalLine != null)
            {
                // Any exception inside is swallowed. Lines set before the failing statement keep
                // their new coordinates, and those after it keep their old ones.
                try
                {
                    //Target line
                    TargetLine.X1 = Trans.CanvasXAxisMin;
                    TargetLine.X2 = Trans.CanvasXAxisMax;
                    TargetLine.Y2 = TargetLine.Y1 = Trans.GetCanvasYAxisValue(TargetValue);
                    //Window Top line
                    WindowTopLine.X1 = Trans.CanvasXAxisMin;
                    WindowTopLine.X2 = Trans.CanvasXAxisMax;
                    WindowTopLine.Y2 = WindowTopLine.Y1 = Trans.GetCanvasYAxisValue(WindowTop);
                    WindowBottomLine.X1 = Trans.CanvasXAxisMin;
                    WindowBottomLine.X2 = Trans.CanvasXAxisMax;
                    WindowBottomLine.Y2 = WindowBottomLine.Y1 = Trans.GetCanvasYAxisValue(WindowBottom);
                    // Called only after the top and bottom window lines are positioned, because
                    // WindowArea is sized from their new coordinates.
                    UpdateWindowArea();
                    //Threshold line
                     ThresholdLine.X2 = ThresholdLine.X1 = Trans.GetCanvasXAxisValue(ThresholdValue);
                     ThresholdLine.Y1 = Trans.CanvasYAxisMin;
                     ThresholdLine.Y2 = Trans.CanvasYAxisMax;
                     //Maximum Gain line
                     MaximumGainLine.X1 = Trans.CanvasXAxisMin;
                     MaximumGainLine.X2 = Trans.CanvasXAxisMax;
                     // Both Y ends take the same canvas value, which keeps the maximum gain line
                     // horizontal across the full width.
                     MaximumGainLine.Y2 = MaximumGainLine.Y1 = Trans.GetCanvasYAxisValue(MaximumGainTopValue);
                     //Diagonal line
                     DiagonalLine.X1 = Trans.CanvasXAxisMin;
                     DiagonalLine.Y1 = Trans.CanvasYAxisMin;
                     DiagonalLine.X2 = Trans.CanvasXAxisMax;
                     DiagonalLine.Y2 = Trans.CanvasYAxisMax;
                }
                catch { }
            }
        }
        /// <summary>
        /// Places the rectangle from the top line's left end and spans it to the bottom line. For
        /// example, with the top line at Y 80 from X 0 to 300 and the bottom line at Y 200, the
        /// rectangle sits at (0, 80) and measures 300 by 120. The rectangle starts at the upper of
        /// the two lines and its height is the distance between them. WindowArea is not
        /// null-checked here.
        /// </summary>
        private void UpdateWindowArea()
        {
            Canvas.SetTop(WindowArea, Math.Min(WindowTopLine.Y1, WindowBottomLine.Y1));
            Canvas.SetLeft(WindowArea, WindowTopLine.X1);
            WindowArea.Width = WindowTopLine.X2 - WindowTopLine.X1;
            WindowArea.Height = Math.Abs(WindowBottomLine.Y1 - WindowTopLine.Y1);

        }
        /// <summary>
        /// Adds transfer curve to the canvas
        /// </summary>
        private void AddCurve()
        {
            // Rebuilds CurveShow point by point, converting each X through the X axis and each Y
            // through the Y axis of Trans. An empty Curve leaves CurveShow empty, and a null Curve
            // leaves the previous points in place.
            if (Trans != null && Curve != null && CurveShow != null)
            {
                CurveShow.Clear();
                for (int i = 0; i < Curve.Count; i++)
                {
                    CurveShow.Add(new Point(Trans.GetCanvasXAxisValue(Curve[i].X),  Trans.GetCanvasYAxisValue(Curve[i].Y)));  
                }
            }
        }       
        /// <summary>
        /// Updates background grids location of the canvas
        /// </summary>
        protected override void UpdateBackgroundGrids()
        {
            // HGridYLocations, VGridXLocations, HGridLines and VGridLines belong to the base
            // class. The locations are in parameter units, and Trans turns them into line geometry
            // for the current size.
            if (Trans != null)
            {
                if (HGridYLocations != null)
                {
                    HGridLines = Trans.GetHorizontalGridLines(HGridYLocations);
                }
                if (VGridXLocations != null)
                {
                    VGridLines = Trans.GetVerticalGridLines(VGridXLocations);
                }
                if (VLinesGrid != null)
                {
                    if (IsInputOutputSameScale)
                    {
                        // Same scale means a square plot, so the vertical line grid takes its own
                        // height as its width. In the other mode, NaN restores automatic width.
                        VLinesGrid.Width = VLinesGrid.Height;
                    }
                    else
                    {
                        VLinesGrid.Width = double.NaN;
                    }
                }

                // Canvas distance from where value 0 lands on each axis to that axis's minimum
                // canvas coordinate, taken as an absolute value, so the sign of the axis direction
                // does not matter.
                InputDelta = Math.Abs(Trans.GetCanvasXAxisValue(0) - Trans.CanvasXAxisMin);
                OutputDelta = Math.Abs(Trans.GetCanvasYAxisValue(0) - Trans.CanvasYAxisMin);
                if (ThresholdGrid != null)
                {
                    // The top margin equals the canvas distance between InputMax and 0 on the Y
                    // axis, pushing the grid down to where 0 is drawn. If InputMax is 0, the
                    // margin is 0.
                    ThresholdGrid.Margin = new Thickness(0, Math.Abs(Trans.GetCanvasYAxisValue(InputMax) - Trans.GetCanvasYAxisValue(0)), 0, 0);
                }
            }


        }
        /// <summary>
        /// Updates canvas background color based on the UserControl's background color
        /// </summary>
        protected override void UpdateBackgroundColor()
        {
            // The base method runs first, so CanvasBackground and CanvasIntensityBackground are
            // current when they are read below.
            base.UpdateBackgroundColor();
            if (ThresholdGrid != null)
            {
                // Both brushes must be solid colors. Any other brush type leaves the background of
                // ThresholdGrid as it was.
                SolidColorBrush color1 = CanvasBackground as SolidColorBrush;
                SolidColorBrush color2 = CanvasIntensityBackground as SolidColorBrush;
                if (color1 != null && color2 != null)
                {
                    // The gradient runs from the bottom-left corner, in CanvasBackground's color,
                    // to the top-right corner, in CanvasIntensityBackground's color.
                    LinearGradientBrush linearBrush = new LinearGradientBrush(color1.Color, color2.Color, new Point(0, 1), new Point(1, 0));
                    ThresholdGrid.Background = linearBrush;
                }
            }
        }
        /// <summary>
        /// Callers pass the current Y of the edge that was hit, so the drag line appears exactly
        /// over that edge. Trans and WindowLine are used without checks, so this needs the template
        /// parts and at least one UpdateAll.
        /// </summary>
        private void ActivateWindowLine(double y)
        {
            this.Cursor = Cursors.Hand;
            _windowDragActive = true;
            WindowLine.X1 = Trans.CanvasXAxisMin;
            WindowLine.X2 = Trans.CanvasXAxisMax;
            WindowLine.Y1 = WindowLine.Y2 = y;
            UpdateWindowArea();
            WindowLine.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Always resets the cursor to Arrow, including a SizeNS cursor set during the drag.
        /// </summary>
        private void DeactivateWindowLine()
        {
            this.Cursor = Cursors.Arrow;
            _windowDragActive = false;
            WindowLine.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Handles mouse drag to update window area top and bottom values
        /// </summary>
        private void AgcCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // The pointer position is taken relative to this control and compared directly with
            // the window lines' canvas Y values. Both distances are computed before the button
            // check, because dragging and hovering each use them.
            double yvalue = e.GetPosition(this).Y;
            double top_dis = Math.Abs(yvalue - WindowTopLine.Y1);
            double bot_dis = Math.Abs(yvalue - WindowBottomLine.Y1);

            if (e.LeftButton == MouseButtonState.Pressed && _windowDragActive)
            {
                WindowLine.Y1 = WindowLine.Y2 = yvalue;
                // Switches from Hand to SizeNS only when the cursor is already Hand, which happens
                // once MouseDown or a hover near an edge has set it.
                if (top_dis <= 6 || bot_dis <= 6)
                {
                    if (this.Cursor == Cursors.Hand)
                    {
                        this.Cursor = Cursors.SizeNS;
                    }
                }
                // The nearer edge is the one that moves. On a tie the bottom edge wins: with the
                // top at 100 and the bottom at 200, a pointer at 150 is 50 from each and writes
                // WindowBottomCanvas. This runs only while a drag begun near an edge is active.
                if (top_dis < bot_dis)
                {
                    // Converts the pointer's Y back into a value through Trans and stores it in
                    // WindowTopCanvas, which binds two-way by default. WindowTop, and so the drawn
                    // top line, is not changed here.
                    WindowTopCanvas = Trans.GetValueFromCanvasYAxis( e.GetPosition(this).Y );
                }
                else
                {
                    // Same conversion for the bottom edge. Only WindowBottomCanvas receives the
                    // value; WindowBottom and its line stay as they are.
                    WindowBottomCanvas = Trans.GetValueFromCanvasYAxis(e.GetPosition(this).Y );
                }
            }
            else
            {
                // Hover feedback uses the same 6 pixel tolerance as MouseDown. Leaving that zone
                // reverts only a Hand cursor, so other cursors set elsewhere are left alone.
                if (top_dis <= 6 || bot_dis <= 6)
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    if (this.Cursor == Cursors.Hand)
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }
        /// <summary>
        /// Handles mouse down on canvas
        /// </summary>
        private void AgcCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // ButtonState refers to whichever button changed, so any mouse button, not only the
            // left one, can activate the drag line.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                double yvalue = e.GetPosition(this).Y; 
                // The top edge is tested first and returns at once. When both edges lie within 6
                // pixels of the press, the top edge is chosen.
                if (Math.Abs(yvalue - WindowTopLine.Y1) <= 6)
                {
                    ActivateWindowLine(WindowTopLine.Y1);
                    return;
                }
                // Reached only when the press missed the top edge. A press more than 6 pixels from
                // both edges activates nothing.
                if (Math.Abs(yvalue - WindowBottomLine.Y1) <= 6)
                {
                    ActivateWindowLine(WindowBottomLine.Y1);
                }
            }
        }
        /// <summary>
        /// Handles mouse up on canvas
        /// </summary>
        private void AgcCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing any button hides the drag line and resets the cursor, whether or not a
            // drag was active.
            if (e.ButtonState == MouseButtonState.Released)
            {
                DeactivateWindowLine();
            }
        }
    }
}
