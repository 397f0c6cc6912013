/*
 * Draws a compressor/limiter graph inside a templated canvas, with a transformer mapping input and
 * output values to canvas coordinates. The transformer is rebuilt whenever the template, the
 * canvas size or the scaling mode changes. UpdateAll builds the transformer first and then redraws
 * the grids, the gradient, the lines and the curve, because every later step reads it. Threshold
 * and ratio changes only move the three lines, and a new Curve is remapped into CurveShow point by
 * point. Template parts are looked up once per template and any may be missing, so every update
 * checks for null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Lanterex.Windows.Controls.Graphs.CanvasTransformer;
using System.Windows.Interactivity;

namespace Lanterex.Windows.Controls.Graphs
{
    [TemplatePart(Name = "PART_RatioTopLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_ThresholdLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_DiagonalLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_Curve", Type = typeof(Polyline))]
    [TemplatePart(Name = "PART_ThresholdGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_HLinesGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_VLinesGrid", Type = typeof(Grid))]

    internal class DSPCompressorGraphCanvas : DSPGraphCanvasBase
    {
        #region Dependency Properties
        /// <summary>
        /// Source transfer curve in input/output units; each change is remapped into CurveShow, but
        /// only once a transformer exists.
        /// </summary>
        public static readonly DependencyProperty CurveProperty =
            DependencyProperty.Register("Curve", typeof(PointCollection), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurveValueChanged));

        /// <summary>
        /// Holds Curve mapped to canvas coordinates, refilled by AddCurve.
        /// </summary>
        public static readonly DependencyProperty CurveShowProperty =
            DependencyProperty.Register("CurveShow", typeof(PointCollection), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// InputMax and InputMin set the range of both axes; they have no change callback, so a new
        /// range is only used when UpdateAll next runs.
        /// </summary>
        public static readonly DependencyProperty InputMaxProperty =
            DependencyProperty.Register("InputMax", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty InputMinProperty =
            DependencyProperty.Register("InputMin", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        /// <summary>
        /// Bounds for ThresholdValue; ThresholdMax also sets where the threshold area starts and
        /// sizes the two delta values.
        /// </summary>
        public static readonly DependencyProperty ThresholdMaxProperty =
            DependencyProperty.Register("ThresholdMax", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty ThresholdMinProperty =
            DependencyProperty.Register("ThresholdMin", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        /// <summary>
        /// Coerced into the ThresholdMin to ThresholdMax range before the change callback moves the
        /// threshold line.
        /// </summary>
        public static readonly DependencyProperty ThresholdValueProperty =
            DependencyProperty.Register("ThresholdValue", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, 
            OnThresholdValueChanged, CoerceThresholdValue));

        /// <summary>
        /// Output level drawn as the horizontal ratio line; changing it only moves the lines.
        /// </summary>
        public static readonly DependencyProperty RatioTopValueProperty =
            DependencyProperty.Register("RatioTopValue", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRatioTopValueChanged));

        public static readonly DependencyProperty HasRatioProperty =
            DependencyProperty.Register("HasRatio", typeof(bool), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((bool)true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// InputDelta and OutputDelta are written by UpdateBackgroundGrids: the canvas distances
        /// from the axis minimums to ThresholdMax.
        /// </summary>
        public static readonly DependencyProperty InputDeltaProperty =
            DependencyProperty.Register("InputDelta", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        public static readonly DependencyProperty OutputDeltaProperty =
            DependencyProperty.Register("OutputDelta", typeof(double), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((double)0));

        /// <summary>
        /// When true the plot uses the smaller canvas side for both axes, and the vertical-lines
        /// grid is made square.
        /// </summary>
        public static readonly DependencyProperty IsInputOutputSameScaleProperty =
            DependencyProperty.Register("IsInputOutputSameScale", typeof(bool), typeof(DSPCompressorGraphCanvas),
            new FrameworkPropertyMetadata((bool)true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsInputOutputSameScaleValueChanged));

        /// <summary>
        /// When true UpdateAll stops after building the transformer, so grids, gradient, lines and
        /// curve are not redrawn there.
        /// </summary>
        public static readonly DependencyProperty ShowMeterOnlyProperty =
               DependencyProperty.Register("ShowMeterOnly", typeof(bool), typeof(DSPCompressorGraphCanvas),
               new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion Dependency Properties

        #region Data Members
        /// <summary>
        /// Maps values to canvas coordinates; null until UpdateAll first runs, which
        /// OnCurveValueChanged and every update method check.
        /// </summary>
        CanvasCompressorLimitorTransformer _trans;
        private Grid _VLinesGrid;
        private Grid _HLinesGrid;
        private Grid _thresholdGrid;
        private Line _thresholdLine;
        private Line _ratioLine;
        private Line _diagonalLine;
        private Polyline _curvePolyline;
        #endregion Data Members

        #region Constructor
        static DSPCompressorGraphCanvas()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPCompressorGraphCanvas),
                new FrameworkPropertyMetadata(typeof(DSPCompressorGraphCanvas)));
        }

        public DSPCompressorGraphCanvas()
            : base()
        {
            // Each instance gets its own collection, since a default value in the property
            // metadata would be one instance shared by every graph.
            CurveShow = new PointCollection();
        }
        #endregion Constructor

        #region Properties
        internal CanvasCompressorLimitorTransformer Trans
        {
            get { return _trans; }
            set
            {
                if (_trans != value)
                {
                    _trans = value;
                }
            }
        }

        protected Grid VLinesGrid
        {
            get { return _VLinesGrid; }
            set
            {
                if (_VLinesGrid != value)
                {
                    _VLinesGrid = value;
                }
            }
        }

        protected Grid HLinesGrid
        {
            get { return _HLinesGrid; }
            set
            {
                if (_HLinesGrid != value)
                {
                    _HLinesGrid = value;
                }
            }
        }

        protected Grid ThresholdGrid
        {
            get { return _thresholdGrid; }
            set
            {
                if (_thresholdGrid != value)
                {
                    _thresholdGrid = value;
                }
            }
        }

        protected Line ThresholdLine
        {
            get { return _thresholdLine; }
            set
            {
                if (_thresholdLine != value)
                {
                    _thresholdLine = value;
                }
            }
        }

        protected Line RatioLine
        {
            get { return _ratioLine; }
            set
            {
                if (_ratioLine != value)
                {
                    _ratioLine = value;
                }
            }
        }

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

        protected Polyline CurvePolyline
        {
            get { return _curvePolyline; }
            set
            {
                if (_curvePolyline != value)
                {
                    _curvePolyline = value;
                }
            }
        }

        public PointCollection Curve
        {
            get { return (PointCollection)GetValue(CurveProperty); }
            set { SetValue(CurveProperty, value); }
        }

        public PointCollection CurveShow
        {
            get { return (PointCollection)GetValue(CurveShowProperty); }
            set { SetValue(CurveShowProperty, value); }
        }

        public Double InputMax
        {
            get { return (Double)GetValue(InputMaxProperty); }
            set { SetValue(InputMaxProperty, value); }
        }

        public Double InputMin
        {
            get { return (Double)GetValue(InputMinProperty); }
            set { SetValue(InputMinProperty, value); }
        }

        public Double ThresholdMax
        {
            get { return (Double)GetValue(ThresholdMaxProperty); }
            set { SetValue(ThresholdMaxProperty, value); }
        }

        public Double ThresholdMin
        {
            get { return (Double)GetValue(ThresholdMinProperty); }
            set { SetValue(ThresholdMinProperty, value); }
        }

        public Double ThresholdValue
        {
            get { return (Double)GetValue(ThresholdValueProperty); }
            set { SetValue(ThresholdValueProperty, value); }
        }

        public Double RatioTopValue
        {
            get { return (Double)GetValue(RatioTopValueProperty); }
            set { SetValue(RatioTopValueProperty, value); }
        }

        public Boolean HasRatio
        {
            get { return (Boolean)GetValue(HasRatioProperty); }
            set { SetValue(HasRatioProperty, value); }
        }

        public Double InputDelta
        {
            get { return (Double)GetValue(InputDeltaProperty); }
            set { SetValue(InputDeltaProperty, value); }
        }

        public Double OutputDelta
        {
            get { return (Double)GetValue(OutputDeltaProperty); }
            set { SetValue(OutputDeltaProperty, value); }
        }

        public Boolean IsInputOutputSameScale
        {
            get { return (Boolean)GetValue(IsInputOutputSameScaleProperty); }
            set { SetValue(IsInputOutputSameScaleProperty, value); }
        }

        public Boolean ShowMeterOnly
        {
            get { return (Boolean)GetValue(ShowMeterOnlyProperty); }
            set { SetValue(ShowMeterOnlyProperty, value); }
        }
        #endregion Properties

        #region Dependency Property Changed Handler
        static void OnThresholdValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // First use CoerceThresholdValue to constrain the value so that it is within the Min/Max range.
            // Now do the Threshold line control which should now be within the Min/Max range too.
            d.CoerceValue(ThresholdMinProperty);
            d.CoerceValue(ThresholdMaxProperty);
            // Only the lines depend on the threshold, so the grids and curve are left as they are.
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Clamps against Min first and Max second, so with Min -40 and Max 0 a value of 5 becomes
        /// 0 and -60 becomes -40; if Min exceeded Max, Max would win.
        /// </summary>
        static object CoerceThresholdValue(DependencyObject d, object value)
        {
            var canvas = d as DSPCompressorGraphCanvas;
            double thresholdValue = (double)value;
            if (thresholdValue < canvas.ThresholdMin)
            {
                thresholdValue = canvas.ThresholdMin;
            }

            if (thresholdValue > canvas.ThresholdMax)
            {
                thresholdValue = canvas.ThresholdMax;
            }
            return thresholdValue;
        }

        static void OnRatioTopValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Shared by the threshold and ratio callbacks; does nothing when d is not this graph type.
        /// </summary>
        static void HandleParametersValueChange(DependencyObject d)
        {
            var graph = d as DSPCompressorGraphCanvas;
            if (graph != null)
            {
                graph.UpdateLines();
            }
        }

        static void OnCurveValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = d as DSPCompressorGraphCanvas;
            // A Curve set before the first UpdateAll is skipped here and drawn later, since
            // UpdateAll ends with AddCurve unless ShowMeterOnly stops it first.
            if ((graph != null) && (graph.Trans != null))
            {
                graph.AddCurve();
            }
        }

        static void OnIsInputOutputSameScaleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var graph = d as DSPCompressorGraphCanvas;
            if (graph != null)
            {
                // Switching the scaling mode changes the sizes the transformer is built for, so
                // everything is rebuilt.
                graph.UpdateAll();
            }
        }
        #endregion Dependency Property Changed Handler

        #region UIElement Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A missing part becomes null and the update that draws it is skipped, so a template
            // may leave any of these out.
            ThresholdLine = GetTemplateChild("PART_ThresholdLine") as Line;
            RatioLine = GetTemplateChild("PART_RatioTopLine") as Line;
            DiagonalLine = GetTemplateChild("PART_DiagonalLine") as Line;
            ThresholdGrid = GetTemplateChild("PART_ThresholdGrid") as Grid;
            HLinesGrid = GetTemplateChild("PART_HLinesGrid") as Grid;
            VLinesGrid = GetTemplateChild("PART_VLinesGrid") as Grid;
            // The new parts only get positions from the current values here, since the change
            // callbacks fire only when a value changes.
            UpdateAll();
        }
        #endregion UIElement Overrides

        #region Update Functions
        protected override void OnCanvasSizeChanged()
        {
            // Canvas coordinates depend on the size, so the transformer and everything drawn from
            // it are rebuilt.
            UpdateAll();
        }

        void UpdateAll()
        {
            // Both axes get the same InputMax to InputMin range, so input and output share one
            // range of values.
            Trans = new CanvasCompressorLimitorTransformer(InputMax, InputMin, InputMax, InputMin);
            if (IsInputOutputSameScale == true)
            {
                // The smaller canvas side is passed for both axes, so a 400 by 300 canvas is
                // passed as 300 by 300.
                Trans.ConvertRatio(Math.Min(GraphCanvasWidth, GraphCanvasHeight), Math.Min(GraphCanvasWidth, GraphCanvasHeight));
            }
            else
            {
                Trans.ConvertRatio(GraphCanvasWidth, GraphCanvasHeight);
            }
            if (ShowMeterOnly == true)
            {
                // The transformer is still rebuilt above, so a later UpdateLines or AddCurve call
                // maps with the current size.
                return;
            }

            // All four steps read the transformer just built above.
            UpdateBackgroundGrids(); 
            UpdateBackgroundColor(); 
            UpdateLines();
            AddCurve();

        }

        void UpdateLines()
        {
            // Does nothing until the transformer and all three line parts exist.
            if ((Trans != null) && (ThresholdLine != null) && (RatioLine != null) && (DiagonalLine != null))
            {

                try
                {
                    // Threshold is an input level, so it is a vertical line at its X spanning the
                    // full Y range.
                    ThresholdLine.X1 = ThresholdLine.X2 = Trans.GetCanvasXAxisValue(ThresholdValue);
                    ThresholdLine.Y1 = Trans.CanvasYAxisMin;
                    ThresholdLine.Y2 = Trans.CanvasYAxisMax;

                    RatioLine.X1 = Trans.CanvasXAxisMin;
                    RatioLine.X2 = Trans.CanvasXAxisMax;
                    // The ratio top value is an output level, drawn as a horizontal line across
                    // the full X range.
                    RatioLine.Y1 = RatioLine.Y2 = Trans.GetCanvasYAxisValue(RatioTopValue);

                    // Joins the corner where both axes are at their minimum to the corner where
                    // both are at their maximum.
                    DiagonalLine.X1 = Trans.CanvasXAxisMin;
                    DiagonalLine.Y1 = Trans.CanvasYAxisMin;
                    DiagonalLine.X2 = Trans.CanvasXAxisMax;
                    DiagonalLine.Y2 = Trans.CanvasYAxisMax;
                }
                catch
                {
                }
            }
        }

        void AddCurve() 
        {
            if ((Trans != null) && (Curve != null) && (CurveShow != null))
            {
                // The same collection is emptied and refilled rather than replaced, so the
                // CurveShow property itself is not reassigned here.
                CurveShow.Clear();

                for (int i = 0; i < Curve.Count; i++)
                {
                    // Each point is mapped on its own axis: X as an input value, Y as an output
                    // value.
                    CurveShow.Add(new Point(Trans.GetCanvasXAxisValue(Curve[i].X), Trans.GetCanvasYAxisValue(Curve[i].Y)));
                }
            }
        }

        protected override void UpdateBackgroundGrids()
        {
            if (Trans != null)
            {
                // A null location list leaves its grid lines as they were.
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
                    if (IsInputOutputSameScale == true)
                    {
                        // Width follows Height to keep the vertical-lines grid square; NaN in the
                        // other case lets layout size it.
                        VLinesGrid.Width = VLinesGrid.Height;
                    }
                    else
                    {
                        VLinesGrid.Width = Double.NaN;
                    }
                }

                // Canvas distance from the axis minimum to ThresholdMax, horizontally for input
                // and vertically for output.
                InputDelta = Math.Abs(Trans.GetCanvasXAxisValue(ThresholdMax) - Trans.CanvasXAxisMin);
                OutputDelta = Math.Abs(Trans.GetCanvasYAxisValue(ThresholdMax) - Trans.CanvasYAxisMin);
                if (ThresholdGrid != null)
                {
                    // The top margin is the vertical canvas distance between InputMax and
                    // ThresholdMax, so if those map 50 apart, the threshold area's top edge sits
                    // 50 below the grid's own top.
                    ThresholdGrid.Margin = new Thickness(0, Math.Abs(Trans.GetCanvasYAxisValue(InputMax) - Trans.GetCanvasYAxisValue(ThresholdMax)), 0, 0);
                }
            }
        }

        protected override void UpdateBackgroundColor()
        {
            // Base behaviour runs first; then the threshold area gets its gradient.
            base.UpdateBackgroundColor();

            if (ThresholdGrid != null)
            {
                SolidColorBrush start = CanvasBackground as SolidColorBrush;
                SolidColorBrush end = CanvasIntensityBackground as SolidColorBrush;
                // Only solid brushes give a single colour; with any other brush the threshold area
                // keeps its current background.
                if ((start != null) && (end != null))
                {
                    // Relative points (0,1) to (1,0) run the gradient from the bottom-left corner
                    // of the area, in the CanvasBackground colour, to the top-right in the
                    // CanvasIntensityBackground colour.
                    var LinearBrush = new LinearGradientBrush(start.Color, end.Color, new Point(0, 1), new Point(1, 0));
                    ThresholdGrid.Background = LinearBrush;
                }
            }
        }
        #endregion Update Functions
    }
}
