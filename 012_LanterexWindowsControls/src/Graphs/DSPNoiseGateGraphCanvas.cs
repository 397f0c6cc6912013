/*
 * Draws a noise gate graph on a templated canvas by positioning template lines, grids and a
 * polyline from dependency property values. Each full redraw builds a new transformer whose X and
 * Y ranges both span InputMin to InputMax. It sizes that transformer to the canvas, then refreshes
 * the grids, the shaded colour, the marker lines and the curve, in that order. The transformer is
 * shared state, and callbacks that fire before the first redraw find it null and skip drawing.
 * Threshold and attenuation changes only move lines, while assigning a new Curve re-projects it
 * into CurveShow.
 */
using Lanterex.Windows.Controls.Graphs.CanvasTransformer;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lanterex.Windows.Controls.Graphs
{
    [TemplatePart(Name = "PART_RatioTopLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_ThresholdLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_MaxAttHLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_MaxAttVLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_DiagonalLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_Curve", Type = typeof(Polyline))]
    [TemplatePart(Name = "PART_ThresholdGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_HLinesGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_VLinesGrid", Type = typeof(Grid))]
    internal class DSPNoiseGateGraphCanvas : DSPGraphCanvasBase
    {
        /// <summary>
        /// Offset in input/output units added to ThresholdValue to place the ratio line; with a
        /// threshold of -30 the line sits at the output level -10.
        /// </summary>
        public const double RatioSliderLengthValue = 20;

        /// <summary>
        /// Source points in input/output units, which AddCurve maps into CurveShow. The callback
        /// fires only when a different collection is assigned, not when points inside the current
        /// one change.
        /// </summary>
        public static readonly DependencyProperty CurveProperty = DependencyProperty.Register("Curve", typeof(PointCollection), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurveValueChanged));
        /// <summary>
        /// Canvas-space copy of Curve for the template to draw. AddCurve refills it in place, so
        /// anything bound to it keeps the same instance.
        /// </summary>
        public static readonly DependencyProperty CurveShowProperty = DependencyProperty.Register("CurveShow", typeof(PointCollection), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// InputMax and InputMin have no change callback, so a new range takes effect only at the
        /// next full redraw (template applied, canvas resized or scale mode toggled).
        /// </summary>
        public static readonly DependencyProperty InputMaxProperty = DependencyProperty.Register("InputMax", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty InputMinProperty = DependencyProperty.Register("InputMin", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// Changing ThresholdMax or ThresholdMin re-clamps the stored ThresholdValue.
        /// </summary>
        public static readonly DependencyProperty ThresholdMaxProperty = DependencyProperty.Register("ThresholdMax", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0, (d, e) => d.CoerceValue(ThresholdValueProperty)));
        public static readonly DependencyProperty ThresholdMinProperty = DependencyProperty.Register("ThresholdMin", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0, (d, e) => d.CoerceValue(ThresholdValueProperty)));
        /// <summary>
        /// Coerced into [ThresholdMin, ThresholdMax] before it is stored, then it moves the
        /// threshold and ratio lines.
        /// </summary>
        public static readonly DependencyProperty ThresholdValueProperty = DependencyProperty.Register("ThresholdValue", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnThresholdValueChanged), new CoerceValueCallback(CoerceThresholdValue)));
        /// <summary>
        /// MaxAttLineHValue and MaxAttLineVValue are written straight into line coordinates without
        /// passing through the transformer, so they are canvas positions rather than levels.
        /// </summary>
        public static readonly DependencyProperty MaxAttLineHValueProperty = DependencyProperty.Register("MaxAttLineHValue", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMaxAttLineHValueChanged));
        public static readonly DependencyProperty MaxAttLineVValueProperty = DependencyProperty.Register("MaxAttLineVValue", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMaxAttLineVValueChanged));
        /// <summary>
        /// InputDelta and OutputDelta are outputs that UpdateBackgroundGrids writes for the
        /// template to read.
        /// </summary>
        public static readonly DependencyProperty InputDeltaProperty = DependencyProperty.Register("InputDelta", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty OutputDeltaProperty = DependencyProperty.Register("OutputDelta", typeof(double), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// Defaults to true; toggling it rebuilds the transformer and every drawn element.
        /// </summary>
        public static readonly DependencyProperty IsInputOutputSameScaleProperty = DependencyProperty.Register("IsInputOutputSameScale", typeof(bool), typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsInputOutputSameScaleValueChanged));

        /// <summary>
        /// Replaced on every UpdateAll and null until the first call, which is why the callbacks
        /// and draw methods check it first.
        /// </summary>
        private CanvasNoiseGateLimitorTransformer _trans;
        private Grid _VLinesGrid;
        private Grid _HLinesGrid;
        private Grid _thresholdGrid;
        private Line _thresholdLine;
        private Line _maxAttH;
        private Line _maxAttV;
        private Line _ratioLine;
        private Line _diagonalLine;
        private Polyline _curvePolyline;

        static DSPNoiseGateGraphCanvas()
        {
            // Points the control at the style keyed by this type, which supplies the template
            // holding the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPNoiseGateGraphCanvas), new FrameworkPropertyMetadata(typeof(DSPNoiseGateGraphCanvas)));
        }

        public DSPNoiseGateGraphCanvas()
        {
            // Gives each control its own collection, which AddCurve then clears and refills in
            // place.
            CurveShow = new PointCollection();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts leave a part null when it is missing or of another type. UpdateLines
            // then does nothing unless the threshold, ratio and diagonal lines all exist.
            ThresholdLine  = GetTemplateChild("PART_ThresholdLine") as Line;
            RatioLine      = GetTemplateChild("PART_RatioTopLine") as Line;
            MaxAttHLine    = GetTemplateChild("PART_MaxAttHLine") as Line;
            MaxAttVLine    = GetTemplateChild("PART_MaxAttVLine") as Line;
            DiagonalLine      = GetTemplateChild("PART_DiagonalLine") as Line;
            ThresholdGrid     = GetTemplateChild("PART_ThresholdGrid") as Grid;
            HLinesGrid        = GetTemplateChild("PART_HLinesGrid") as Grid;
            VLinesGrid        = GetTemplateChild("PART_VLinesGrid") as Grid;

            // Draws once the parts are known, since earlier property callbacks had nothing to
            // position.
            UpdateAll();
        }

        private static void OnThresholdValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Re-evaluates the two range properties before the lines are redrawn from the new
            // threshold.
            d.CoerceValue(ThresholdMinProperty);
            d.CoerceValue(ThresholdMaxProperty);
            HandleParametersValueChange(d);
        }

        private static object CoerceThresholdValue(DependencyObject d, object value)
        {
            DSPNoiseGateGraphCanvas limitorEditor = d as DSPNoiseGateGraphCanvas;
            // Clamps against the minimum first and then the maximum, so if ThresholdMin exceeds
            // ThresholdMax the result is ThresholdMax. With a range of -80 to 0, a value of 5
            // becomes 0 and -95 becomes -80.
            double interalValue = (double)value;
            if(interalValue < limitorEditor.ThresholdMin)
            {
                interalValue = limitorEditor.ThresholdMin;
            }
            if (interalValue > limitorEditor.ThresholdMax)
            {
                interalValue = limitorEditor.ThresholdMax;
            }
            return interalValue;
        }

        private static void OnMaxAttLineHValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        private static void OnMaxAttLineVValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        /// <summary>
        /// Shared by the threshold and attenuation callbacks; these only reposition lines and leave
        /// the transformer, grids and curve as they are.
        /// </summary>
        private static void HandleParametersValueChange(DependencyObject d)
        {
            DSPNoiseGateGraphCanvas limitorEditor = d as DSPNoiseGateGraphCanvas;
            if (limitorEditor != null)
            {
                limitorEditor.UpdateLines();
            }
        }

        private static void OnCurveValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPNoiseGateGraphCanvas limitorEditor = d as DSPNoiseGateGraphCanvas;
            // Skips the projection until the first full redraw has created the transformer;
            // UpdateAll projects the curve anyway.
            if (limitorEditor != null && limitorEditor.Trans != null)
            {
                limitorEditor.AddCurve();
            }
        }

        private static void OnIsInputOutputSameScaleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPNoiseGateGraphCanvas limitorEditor = d as DSPNoiseGateGraphCanvas;
            if (limitorEditor != null)
            {
                limitorEditor.UpdateAll();
            }
        }

        /// <summary>
        /// A new canvas size changes the pixel scale, so everything is rebuilt rather than
        /// adjusted.
        /// </summary>
        protected override void OnCanvasSizeChanged()
        {
            UpdateAll();
        }

        private void UpdateAll()
        {
            // Both axes take the input range, so a level maps to the same value horizontally and
            // vertically, and equal input and output fall on the diagonal.
            Trans = new CanvasNoiseGateLimitorTransformer(InputMax, InputMin, InputMax, InputMin);
            // In same-scale mode both axes use the shorter canvas side, so one unit spans equal
            // pixels on each axis. On a 400 by 300 canvas that means 300 by 300, while the other
            // mode uses the full 400 by 300.
            if (IsInputOutputSameScale)
                Trans.ConvertRatio(Math.Min(GraphCanvasWidth, GraphCanvasHeight), Math.Min(GraphCanvasWidth, GraphCanvasHeight));
            else
                Trans.ConvertRatio(GraphCanvasWidth, GraphCanvasHeight);
            // Grids come before the lines and curve because they also publish InputDelta and
            // OutputDelta and place the threshold shading with the transformer just built.
            UpdateBackgroundGrids();
            UpdateBackgroundColor();
            UpdateLines();
            AddCurve();
        }

        private void UpdateLines()
        {
            if (Trans != null && ThresholdLine != null && RatioLine != null && DiagonalLine != null)
            {
                try
                {
                    // Vertical line at the threshold input level, spanning the whole vertical
                    // range of the canvas.
                    ThresholdLine.X1 = ThresholdLine.X2 = Trans.GetCanvasXAxisValue(ThresholdValue);
                    ThresholdLine.Y1 = Trans.CanvasYAxisMin;
                    ThresholdLine.Y2 = Trans.CanvasYAxisMax;

                    RatioLine.X1 = Trans.CanvasXAxisMin;
                    RatioLine.X2 = Trans.CanvasXAxisMax;
                    // A negative canvas Y lies above the top edge, so the line is hidden there
                    // instead of being drawn off the canvas.
                    if (Trans.GetCanvasYAxisValue(ThresholdValue + RatioSliderLengthValue) < 0)
                        RatioLine.Visibility = Visibility.Hidden;
                    else
                    {
                        RatioLine.Visibility = Visibility.Visible;
                        RatioLine.Y1 = RatioLine.Y2 = Trans.GetCanvasYAxisValue(ThresholdValue + RatioSliderLengthValue);
                    }


                    // The maximum attenuation lines are not covered by the null check above; they
                    // rely on the try block.
                    MaxAttHLine.X1 = Trans.CanvasXAxisMin;
                    MaxAttHLine.X2 = Trans.CanvasXAxisMax;
                    MaxAttHLine.Y1 = MaxAttHLine.Y2 = MaxAttLineHValue;

                    MaxAttVLine.Y1 = Trans.CanvasYAxisMin;
                    MaxAttVLine.Y2 = Trans.CanvasYAxisMax;
                    MaxAttVLine.X1 = MaxAttVLine.X2 = MaxAttLineVValue;

                    // Joins the two corners of the mapped range, marking where output equals
                    // input.
                    DiagonalLine.X1 = Trans.CanvasXAxisMin;
                    DiagonalLine.Y1 = Trans.CanvasYAxisMin;
                    DiagonalLine.X2 = Trans.CanvasXAxisMax;
                    DiagonalLine.Y2 = Trans.CanvasYAxisMax;
                }
                catch { }
            }
        }

        private void AddCurve()
        {
            if (Trans != null && Curve != null && CurveShow != null)
            {
                // Rebuilt from scratch each time, so CurveShow always has the same point count as
                // Curve, with each point mapped through the current transformer.
                CurveShow.Clear();
                for (int i = 0; i < Curve.Count; i++)
                {
                    CurveShow.Add(new Point(
                        Trans.GetCanvasXAxisValue(Curve[i].X),
                        Trans.GetCanvasYAxisValue(Curve[i].Y)));
                }
            }
        }

        protected override void UpdateBackgroundGrids()
        {
            if (Trans != null)
            {
                // The grid line positions come from the transformer, so they follow the current
                // scale and canvas size.
                if (HGridYLocations != null)
                    HGridLines = Trans.GetHorizontalGridLines(HGridYLocations);

                if (VGridXLocations != null)
                    VGridLines = Trans.GetVerticalGridLines(VGridXLocations);

                if (VLinesGrid != null)
                {
                    // A width equal to the height makes the vertical line grid square in
                    // same-scale mode; NaN returns the width to Auto so it stretches.
                    if (IsInputOutputSameScale)
                    {
                        VLinesGrid.Width = VLinesGrid.Height;
                    }
                    else
                    {
                        VLinesGrid.Width = double.NaN;
                    }
                }
  
                // Pixel distance from the low end of each axis to ThresholdMax, which gives the
                // template the extent of the threshold range on both axes.
                InputDelta = Math.Abs(Trans.GetCanvasXAxisValue(ThresholdMax) - Trans.CanvasXAxisMin);
                OutputDelta = Math.Abs(Trans.GetCanvasYAxisValue(ThresholdMax) - Trans.CanvasYAxisMin);
                // Pushes the shaded threshold grid down by the pixel gap between the InputMax and
                // ThresholdMax levels, so its top edge lines up with ThresholdMax.
                if (ThresholdGrid != null)
                    ThresholdGrid.Margin = new Thickness(0, 
                        Math.Abs( Trans.GetCanvasYAxisValue(InputMax) - Trans.GetCanvasYAxisValue(ThresholdMax)), 0, 0);
            }
        }
        protected override void UpdateBackgroundColor()
        {
            base.UpdateBackgroundColor();

            if (ThresholdGrid != null)
            {
                // The gradient is only built when both brushes are solid colours; otherwise the
                // threshold grid keeps whatever background it already has.
                SolidColorBrush backBrush = CanvasBackground as SolidColorBrush;
                SolidColorBrush backIntensityBrush = CanvasIntensityBackground as SolidColorBrush;
                if (backBrush != null && backIntensityBrush != null)
                {
                    // Relative points run from the bottom-left corner in the canvas colour to the
                    // top-right corner in the intensity colour.
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(
                        backBrush.Color,
                        backIntensityBrush.Color,
                        new Point(0, 1),
                        new Point(1, 0));
                    ThresholdGrid.Background = linearGradientBrush;
                }
            }
        }

        /// <summary>
        /// Converts between input/output levels and canvas pixels for every drawn element; only
        /// UpdateAll assigns it.
        /// </summary>
        internal CanvasNoiseGateLimitorTransformer Trans
        {
            get => _trans;
            set
            {
                _ = _trans;
                _trans = value;
                _ = _trans;
            }
        }
        /// <summary>
        /// The vertical grid lines container, which UpdateBackgroundGrids squares or stretches to
        /// follow the scale mode.
        /// </summary>
        protected Grid VLinesGrid
        {
            get => _VLinesGrid;
            set
            {
                _ = _VLinesGrid;
                _VLinesGrid = value;
                _ = _VLinesGrid;
            }
        }
        protected Grid HLinesGrid
        {
            get => _HLinesGrid;
            set
            {
                _ = _HLinesGrid;
                _HLinesGrid = value;
                _ = _HLinesGrid;
            }
        }
        /// <summary>
        /// The shaded area for the threshold range, offset from the top by UpdateBackgroundGrids
        /// and coloured by UpdateBackgroundColor.
        /// </summary>
        protected Grid ThresholdGrid
        {
            get => _thresholdGrid;
            set
            {
                _ = _thresholdGrid;
                _thresholdGrid = value;
                _ = _thresholdGrid;
            }
        }
        protected Line ThresholdLine
        {
            get => _thresholdLine;
            set
            {
                _ = _thresholdLine;
                _thresholdLine = value;
                _ = _thresholdLine;
            }
        }
        protected Line MaxAttHLine
        {
            get => _maxAttH;
            set
            {
                _ = _maxAttH;
                _maxAttH = value;
                _ = _maxAttH;
            }
        }
        protected Line MaxAttVLine
        {
            get => _maxAttV;
            set
            {
                _ = _maxAttV;
                _maxAttV = value;
                _ = _maxAttV;
            }
        }
        protected Line RatioLine
        {
            get => _ratioLine;
            set
            {
                _ = _ratioLine;
                _ratioLine = value;
                _ = _ratioLine;
            }
        }
        protected Line DiagonalLine
        {
            get => _diagonalLine;
            set
            {
                _ = _diagonalLine;
                _diagonalLine = value;
                _ = _diagonalLine;
            }
        }
        protected Polyline CurvePolyline
        {
            get => _curvePolyline;
            set
            {
                _ = _curvePolyline;
                _curvePolyline = value;
                _ = _curvePolyline;
            }
        }

        public PointCollection Curve
        {
            get => (PointCollection)GetValue(CurveProperty);
            set => SetValue(CurveProperty, value);
        }
        public PointCollection CurveShow
        {
            get => (PointCollection)GetValue(CurveShowProperty);
            set => SetValue(CurveShowProperty, value);
        }
        public double InputMax
        {
            get => (double)GetValue(InputMaxProperty);
            set => SetValue(InputMaxProperty, value);
        }
        public double InputMin
        {
            get => (double)GetValue(InputMinProperty);
            set => SetValue(InputMinProperty, value);
        }
        public double ThresholdMax
        {
            get => (double)GetValue(ThresholdMaxProperty);
            set => SetValue(ThresholdMaxProperty, value);
        }
        public double ThresholdMin
        {
            get => (double)GetValue(ThresholdMinProperty);
            set => SetValue(ThresholdMinProperty, value);
        }
        public double ThresholdValue
        {
            get => (double)GetValue(ThresholdValueProperty);
            set => SetValue(ThresholdValueProperty, value);
        }
        public double MaxAttLineHValue
        {
            get => (double)GetValue(MaxAttLineHValueProperty);
            set => SetValue(MaxAttLineHValueProperty, value);
        }
        public double MaxAttLineVValue
        {
            get => (double)GetValue(MaxAttLineVValueProperty);
            set => SetValue(MaxAttLineVValueProperty, value);
        }
        public double InputDelta
        {
            get => (double)GetValue(InputDeltaProperty);
            set => SetValue(InputDeltaProperty, value);
        }
        public double OutputDelta
        {
            get => (double)GetValue(OutputDeltaProperty);
            set => SetValue(OutputDeltaProperty, value);
        }
        public bool IsInputOutputSameScale
        {
            get => (bool)GetValue(IsInputOutputSameScaleProperty);
            set => SetValue(IsInputOutputSameScaleProperty, value);
        }
    }
}
