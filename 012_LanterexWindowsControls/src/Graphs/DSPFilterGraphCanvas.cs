/*
 * Draws a filter-response graph as a templated WPF control. It maps data-space frequency and level
 * values into canvas coordinates through a CanvasFilterTransformer, then places marker lines, band
 * widths and curve point collections from that mapping. Dependency properties carry the data-space
 * inputs (curves, marker frequencies and level, axis bounds) and the canvas-space outputs
 * (CurveShow, CompositeCurveShow, FrequencyDelta*). A bound change or a canvas resize rebuilds the
 * transformer and refreshes everything through UpdateAll. A marker change only repositions lines,
 * and replacing a curve re-projects just that curve. Nothing is placed until UpdateAll has created
 * Trans, because each update method returns early while Trans or its template parts are null.
 */
namespace Lanterex.Windows.Controls.Graphs
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// These attributes declare the shape parts. OnApplyTemplate also fetches four Grid parts by
    /// name (PART_20To100Grid, PART_100To1KGrid, PART_1KTo10KGrid, PART_10KUpGrid), which are used
    /// only for background colouring.
    /// </summary>
    [TemplatePart(Name = "PART_FrequencyLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_LevelLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_0ValueLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_GrabberLeftLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_GrabberRightLine", Type = typeof(Line))]
    [TemplatePart(Name = "PART_CompositeCurve", Type = typeof(Polyline))]
    [TemplatePart(Name = "PART_Curve", Type = typeof(ItemsControl))]
    internal class DSPFilterGraphCanvas : DSPGraphCanvasBase, ICommandSource
    {
        // Dependency Propertys

        public static readonly DependencyProperty CompositeCurveThicknessProperty = DependencyProperty.Register("CompositeCurveThickness", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The default brush is a single instance held in the metadata, so every control that
        /// leaves this property unset shares that same brush object.
        /// </summary>
        public static readonly DependencyProperty CompositeCurveBackgroundProperty = DependencyProperty.Register("CompositeCurveBackground", typeof(Brush), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(242, 128, 87)), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The change callback re-projects the new collection into CurveShow. It fires only when
        /// the collection instance itself is replaced. Adding or removing items in the existing
        /// collection does not re-project until the next UpdateAll.
        /// </summary>
        public static readonly DependencyProperty CurveProperty = DependencyProperty.Register("Curve", typeof(ObservableCollection<DSPFilterCurve>), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurveValueChanged));

        /// <summary>
        /// This is the output collection of canvas-space curves that AddCurve fills. It has no
        /// callback, so assigning a different collection here is only filled on the next Curve
        /// change or UpdateAll.
        /// </summary>
        public static readonly DependencyProperty CurveShowProperty = DependencyProperty.Register("CurveShow", typeof(ObservableCollection<DSPFilterCurve>), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// This holds the data-space points of the composite curve. Replacing the PointCollection
        /// re-projects it into CompositeCurveShow, but editing points in place does not.
        /// </summary>
        public static readonly DependencyProperty CompositeCurveProperty = DependencyProperty.Register("CompositeCurve", typeof(PointCollection), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCompositeCurveValueChanged));

        public static readonly DependencyProperty CompositeCurveShowProperty = DependencyProperty.Register("CompositeCurveShow", typeof(PointCollection), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// FrequencyValue, LevelValue and the two grabber frequencies all lead to UpdateLines.
        /// Moving a marker therefore repositions the lines without rebuilding the transformer or
        /// re-projecting the curves.
        /// </summary>
        public static readonly DependencyProperty FrequencyValueProperty = DependencyProperty.Register("FrequencyValue", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFreqencyValueChanged));

        public static readonly DependencyProperty LevelValueProperty = DependencyProperty.Register("LevelValue", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLevelValueChanged));

        public static readonly DependencyProperty GrabberFrequencyLeftValueProperty = DependencyProperty.Register("GrabberFrequencyLeftValue", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnGrabberLeftValueChanged));

        public static readonly DependencyProperty GrabberFrequencyRightValueProperty = DependencyProperty.Register("GrabberFrequencyRightValue", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnGrabberRightValueChanged));

        /// <summary>
        /// The four axis bounds use None instead of two-way binding. Each change triggers
        /// UpdateAll, which constructs a new transformer, so setting all four bounds in a row
        /// rebuilds the transformer four times.
        /// </summary>
        public static readonly DependencyProperty LevelMaxProperty = DependencyProperty.Register("LevelMax", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, OnLevelMaxValueChanged));

        public static readonly DependencyProperty LevelMinProperty = DependencyProperty.Register("LevelMin", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, OnLevelMinValueChanged));

        public static readonly DependencyProperty FrequencyMinProperty = DependencyProperty.Register("FrequencyMin", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, OnFrequencyMinValueChanged));

        public static readonly DependencyProperty FrequencyMaxProperty = DependencyProperty.Register("FrequencyMax", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, OnFrequencyMaxValueChanged));

        /// <summary>
        /// Frequency20 to Frequency10K are data-space tick frequencies. They have no callbacks and
        /// are read only in UpdateBackgroundGrids, so a change takes effect on the next UpdateAll.
        /// </summary>
        public static readonly DependencyProperty Frequency20Property = DependencyProperty.Register("Frequency20", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty Frequency100Property = DependencyProperty.Register("Frequency100", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty Frequency1KProperty = DependencyProperty.Register("Frequency1K", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty Frequency10KProperty = DependencyProperty.Register("Frequency10K", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// The FrequencyDelta* values are outputs: canvas-space pixel widths between tick
        /// frequencies, written by UpdateBackgroundGrids.
        /// </summary>
        public static readonly DependencyProperty FrequencyDelta20To100Property = DependencyProperty.Register("FrequencyDelta20To100", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty FrequencyDelta100To1KProperty = DependencyProperty.Register("FrequencyDelta100To1K", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty FrequencyDelta1KTo10KProperty = DependencyProperty.Register("FrequencyDelta1KTo10K", typeof(double), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty IsLeftGrabberVisibleProperty = DependencyProperty.Register("IsLeftGrabberVisible", typeof(bool), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsRightGrabberVisibleProperty = DependencyProperty.Register("IsRightGrabberVisible", typeof(bool), typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(false));

        static DSPFilterGraphCanvas()
        {
            // Pointing the default style key at this type makes the control take its theme style,
            // which must supply the template whose PART_ names OnApplyTemplate looks up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterGraphCanvas), new FrameworkPropertyMetadata(typeof(DSPFilterGraphCanvas)));
        }

        /// <summary>
        /// The metadata defaults for both output collections are null. Giving each instance its own
        /// collections here lets AddCurve's null checks pass, and it keeps controls from sharing
        /// output data.
        /// </summary>
        public DSPFilterGraphCanvas()
        {
            this.CurveShow = new ObservableCollection<DSPFilterCurve>();
            this.CompositeCurveShow = new PointCollection();
        }

        #region 实现方法

        // Template parts

        internal CanvasTransformer.CanvasFilterTransformer Trans { get; set; }

        /// <summary>
        /// The frequency marker is a vertical line at FrequencyValue that spans the full canvas
        /// height.
        /// </summary>
        public Line FreqLine { get; set; }

        /// <summary>
        /// This horizontal line sits at level 0.0 and spans the full canvas width.
        /// </summary>
        public Line ZeroValueLine { get; set; }

        /// <summary>
        /// The level marker is a horizontal line at LevelValue that spans the full canvas width.
        /// </summary>
        public Line LvlLine { get; set; }

        /// <summary>
        /// The left and right grabber lines are vertical lines at GrabberFrequencyLeftValue and
        /// GrabberFrequencyRightValue.
        /// </summary>
        public Line LeftGrabLine { get; set; }

        public Line RightGrabLine { get; set; }

        public ItemsControl CurvePolyline { get; set; }

        public Polyline CurveCompPolyline { get; set; }

        /// <summary>
        /// These four Grid parts cover the frequency bands, and UpdateBackgroundColor gives each of
        /// them the gradient background.
        /// </summary>
        protected Grid Delta20To100Grid { get; set; }

        protected Grid Delta100To1KGrid { get; set; }

        protected Grid Delta1KTo10KGrid { get; set; }

        protected Grid Delta10KUpGrid { get; set; }

        // 公共属性
        public double CompositeCurveThickness
        {
            get
            {
                return (double)this.GetValue(CompositeCurveThicknessProperty);
            }
            set
            {
                this.SetValue(CompositeCurveThicknessProperty, value);
            }
        }

        public Brush CompositeCurveBackground
        {
            get
            {
                return (Brush)this.GetValue(CompositeCurveBackgroundProperty);
            }
            set
            {
                this.SetValue(CompositeCurveBackgroundProperty, value);
            }
        }

        public ObservableCollection<DSPFilterCurve> Curve
        {
            get
            {
                return (ObservableCollection<DSPFilterCurve>)this.GetValue(CurveProperty);
            }
            set
            {
                this.SetValue(CurveProperty, value);
            }
        }

        public ObservableCollection<DSPFilterCurve> CurveShow
        {
            get
            {
                return (ObservableCollection<DSPFilterCurve>)this.GetValue(CurveShowProperty);
            }
            set
            {
                this.SetValue(CurveShowProperty, value);
            }
        }

        public PointCollection CompositeCurve
        {
            get
            {
                return (PointCollection)this.GetValue(CompositeCurveProperty);
            }
            set
            {
                this.SetValue(CompositeCurveProperty, value);
            }
        }

        public PointCollection CompositeCurveShow
        {
            get
            {
                return (PointCollection)this.GetValue(CompositeCurveShowProperty);
            }
            set
            {
                this.SetValue(CompositeCurveShowProperty, value);
            }
        }

        /// <summary>
        /// This value is in data units, not pixels. UpdateLines converts it with
        /// Trans.GetCanvasXAxisValue.
        /// </summary>
        public double FrequencyValue
        {
            get
            {
                return (double)this.GetValue(FrequencyValueProperty);
            }
            set
            {
                this.SetValue(FrequencyValueProperty, value);
            }
        }

        public double LevelValue
        {
            get
            {
                return (double)this.GetValue(LevelValueProperty);
            }
            set
            {
                this.SetValue(LevelValueProperty, value);
            }
        }

        public double GrabberFrequencyLeftValue
        {
            get
            {
                return (double)this.GetValue(GrabberFrequencyLeftValueProperty);
            }
            set
            {
                this.SetValue(GrabberFrequencyLeftValueProperty, value);
            }
        }

        public double GrabberFrequencyRightValue
        {
            get
            {
                return (double)this.GetValue(GrabberFrequencyRightValueProperty);
            }
            set
            {
                this.SetValue(GrabberFrequencyRightValueProperty, value);
            }
        }

        public double LevelMax
        {
            get
            {
                return (double)this.GetValue(LevelMaxProperty);
            }
            set
            {
                this.SetValue(LevelMaxProperty, value);
            }
        }

        public double LevelMin
        {
            get
            {
                return (double)this.GetValue(LevelMinProperty);
            }
            set
            {
                this.SetValue(LevelMinProperty, value);
            }
        }

        public double FrequencyMin
        {
            get
            {
                return (double)this.GetValue(FrequencyMinProperty);
            }
            set
            {
                this.SetValue(FrequencyMinProperty, value);
            }
        }

        public double FrequencyMax
        {
            get
            {
                return (double)this.GetValue(FrequencyMaxProperty);
            }
            set
            {
                this.SetValue(FrequencyMaxProperty, value);
            }
        }

        public double Frequency20
        {
            get
            {
                return (double)this.GetValue(Frequency20Property);
            }
            set
            {
                this.SetValue(Frequency20Property, value);
            }
        }

        public double Frequency100
        {
            get
            {
                return (double)this.GetValue(Frequency100Property);
            }
            set
            {
                this.SetValue(Frequency100Property, value);
            }
        }

        public double Frequency1K
        {
            get
            {
                return (double)this.GetValue(Frequency1KProperty);
            }
            set
            {
                this.SetValue(Frequency1KProperty, value);
            }
        }

        public double Frequency10K
        {
            get
            {
                return (double)this.GetValue(Frequency10KProperty);
            }
            set
            {
                this.SetValue(Frequency10KProperty, value);
            }
        }

        public double FrequencyDelta20To100
        {
            get
            {
                return (double)this.GetValue(FrequencyDelta20To100Property);
            }
            set
            {
                this.SetValue(FrequencyDelta20To100Property, value);
            }
        }

        public double FrequencyDelta100To1K
        {
            get
            {
                return (double)this.GetValue(FrequencyDelta100To1KProperty);
            }
            set
            {
                this.SetValue(FrequencyDelta100To1KProperty, value);
            }
        }

        public double FrequencyDelta1KTo10K
        {
            get
            {
                return (double)this.GetValue(FrequencyDelta1KTo10KProperty);
            }
            set
            {
                this.SetValue(FrequencyDelta1KTo10KProperty, value);
            }
        }

        public bool IsLeftGrabberVisible
        {
            get
            {
                return (bool)this.GetValue(IsLeftGrabberVisibleProperty);
            }
            set
            {
                this.SetValue(IsLeftGrabberVisibleProperty, value);
            }
        }

        public bool IsRightGrabberVisible
        {
            get
            {
                return (bool)this.GetValue(IsRightGrabberVisibleProperty);
            }
            set
            {
                this.SetValue(IsRightGrabberVisibleProperty, value);
            }
        }

        /// <summary>
        /// Each part is fetched with "as", so a part that is missing or of the wrong type becomes
        /// null, and the update methods then skip work instead of throwing. Only the background
        /// colour is refreshed here. Lines and curves wait until a resize or a bound change runs
        /// UpdateAll, because Trans does not exist before that.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // 模板链接各个部分
            this.FreqLine = this.GetTemplateChild("PART_FrequencyLine") as Line;
            this.LvlLine = this.GetTemplateChild("PART_LevelLine") as Line;
            this.ZeroValueLine = this.GetTemplateChild("PART_0ValueLine") as Line;
            this.LeftGrabLine = this.GetTemplateChild("PART_GrabberLeftLine") as Line;
            this.RightGrabLine = this.GetTemplateChild("PART_GrabberRightLine") as Line;
            this.Delta20To100Grid = this.GetTemplateChild("PART_20To100Grid") as Grid;
            this.Delta100To1KGrid = this.GetTemplateChild("PART_100To1KGrid") as Grid;
            this.Delta1KTo10KGrid = this.GetTemplateChild("PART_1KTo10KGrid") as Grid;
            this.Delta10KUpGrid = this.GetTemplateChild("PART_10KUpGrid") as Grid;
            this.CurvePolyline = this.GetTemplateChild("PART_Curve") as ItemsControl;
            this.CurveCompPolyline = this.GetTemplateChild("PART_CompositeCurve") as Polyline;

            // 更新内容
            this.UpdateBackgroundColor();
        }

        /// <summary>
        /// All four marker callbacks funnel into HandleParametersValueChange, so any marker change
        /// repositions every line at once.
        /// </summary>
        private static void OnFreqencyValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        private static void OnLevelValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        private static void OnGrabberLeftValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        private static void OnGrabberRightValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleParametersValueChange(d);
        }

        private static void OnLevelMaxValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnLevelMinValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnFrequencyMaxValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        private static void OnFrequencyMinValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleBounderyValueChange(d);
        }

        /// <summary>
        /// The sender arrives as DependencyObject, so it is type-checked first. Only UpdateLines
        /// runs, using the existing transformer. Before the first UpdateAll, Trans is null and the
        /// call does nothing.
        /// </summary>
        private static void HandleParametersValueChange(DependencyObject d)
        {
            DSPFilterGraphCanvas obj = d as DSPFilterGraphCanvas;
            if (obj != null)
            {
                obj.UpdateLines();
            }
        }

        /// <summary>
        /// Bounds define the data-to-canvas mapping, so every derived value must be recomputed
        /// through UpdateAll rather than just the lines.
        /// </summary>
        private static void HandleBounderyValueChange(DependencyObject d)
        {
            DSPFilterGraphCanvas obj = d as DSPFilterGraphCanvas;
            if (obj != null)
            {
                obj.UpdateAll();
            }
        }

        /// <summary>
        /// obj.Curve already holds the new value when this callback runs, so it is read in place of
        /// e.NewValue. The ObservableCollection overload of AddCurve is chosen by the argument
        /// type.
        /// </summary>
        private static void OnCurveValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPFilterGraphCanvas obj = d as DSPFilterGraphCanvas;
            if (obj != null)
            {
                obj.AddCurve(obj.Curve, obj.CurveShow);
            }
        }

        /// <summary>
        /// The PointCollection overload of AddCurve handles the single composite curve.
        /// </summary>
        private static void OnCompositeCurveValueChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPFilterGraphCanvas obj = d as DSPFilterGraphCanvas;
            if (obj != null)
            {
                obj.AddCurve(obj.CompositeCurve, obj.CompositeCurveShow);
            }
        }

        /// <summary>
        /// The transformer ratio depends on the canvas width and height, so a size change needs the
        /// full rebuild and not just a line update.
        /// </summary>
        protected override void OnCanvasSizeChanged()
        {
            UpdateAll();
        }

        /// <summary>
        /// The order matters here. Trans is created and sized first because the grids, lines and
        /// both curve projections all read it. The constructor takes each axis maximum before its
        /// minimum.
        /// </summary>
        private void UpdateAll()
        {
            // 更新比例转换函数
            this.Trans = new CanvasTransformer.CanvasFilterTransformer(this.FrequencyMax, this.FrequencyMin, this.LevelMax, this.LevelMin);
            // ConvertRatio fixes the pixels-per-unit scale for the current canvas size. Without
            // it, the Get*AxisValue calls below would not reflect this size.
            this.Trans.ConvertRatio(this.GraphCanvasWidth, this.GraphCanvasHeight);

            // 更新背景网格
            this.UpdateBackgroundGrids();
            this.UpdateBackgroundColor();

            // 更新坐标轴和曲线
            this.UpdateLines();
            // Both curve sets are re-projected through the new transformer, so the shown curves
            // follow bound and size changes.
            this.AddCurve(this.Curve, this.CurveShow);
            this.AddCurve(this.CompositeCurve, this.CompositeCurveShow);
        }

        /// <summary>
        /// The output collection is cleared first, so re-projection replaces the earlier results
        /// instead of appending to them. Each source item becomes a new DSPFilterCurve with the
        /// same Filter, its points mapped to canvas space, and the CurveBackground and
        /// CurveBypassBackground brushes current at this moment. The source items are left
        /// unchanged. For example, one source curve with three points produces one shown curve with
        /// three canvas points, and an empty source leaves CurveShow empty.
        /// </summary>
        private void AddCurve(ObservableCollection<DSPFilterCurve> curve, ObservableCollection<DSPFilterCurve> curveShow)
        {
            if ((this.Trans != null) && (curve != null) && (curveShow != null))
            {
                // 清除以前的曲线
                curveShow.Clear();

                // 更新所有的曲线所有的点
                foreach (DSPFilterCurve item in curve)
                {
                    PointCollection tmp = new PointCollection();

                    // 更新曲线的点
                    for (int i = 0; i < item.Curve.Count; i++)
                    {
                        tmp.Add(
                            new Point(
                                this.Trans.GetCanvasXAxisValue(item.Curve[i].X),
                                this.Trans.GetCanvasYAxisValue(item.Curve[i].Y)));
                    }

                    // 添加曲线
                    curveShow.Add(new DSPFilterCurve(item.Filter, tmp, this.CurveBackground, this.CurveBypassBackground));
                }
            }
        }

        /// <summary>
        /// This overload follows the same clear-then-map steps for the flat composite point list,
        /// so CompositeCurveShow always has exactly as many points as CompositeCurve after a
        /// successful call.
        /// </summary>
        private void AddCurve(PointCollection curve, PointCollection curveShow)
        {
            if ((this.Trans != null) && (curve != null) && (curveShow != null))
            {
                // 清除以前的曲线
                curveShow.Clear();

                for (int i = 0; i < curve.Count; i++)
                {
                    curveShow.Add(
                        new Point(
                            this.Trans.GetCanvasXAxisValue(curve[i].X),
                            this.Trans.GetCanvasYAxisValue(curve[i].Y)));
                }
            }
        }

        /// <summary>
        /// Vertical lines get their X from a data frequency and their Y span from the transformer's
        /// canvas Y limits. Horizontal lines are built the other way round.
        /// </summary>
        private void UpdateLines()
        {
            // ZeroValueLine is not part of this null check. If it is null, setting it throws and
            // the catch returns after the other four lines have already been placed.
            if ((this.Trans != null) && (this.FreqLine != null) && (this.LvlLine != null) && (this.LeftGrabLine != null) && (this.RightGrabLine != null))
            {
                // Any exception while placing lines is swallowed. The lines keep whatever
                // coordinates were set before the failure.
                try
                {
                    // 更新轴线
                    this.FreqLine.X1 = this.FreqLine.X2 = this.Trans.GetCanvasXAxisValue(this.FrequencyValue);
                    this.FreqLine.Y1 = this.Trans.CanvasYAxisMin;
                    this.FreqLine.Y2 = this.Trans.CanvasYAxisMax;
                    this.LvlLine.X1 = this.Trans.CanvasXAxisMin;
                    this.LvlLine.X2 = this.Trans.CanvasXAxisMax;
                    this.LvlLine.Y1 = this.LvlLine.Y2 = this.Trans.GetCanvasYAxisValue(this.LevelValue);

                    // 更新抓取线
                    this.LeftGrabLine.X1 = this.LeftGrabLine.X2 = this.Trans.GetCanvasXAxisValue(this.GrabberFrequencyLeftValue);
                    this.LeftGrabLine.Y1 = this.Trans.CanvasYAxisMin;
                    this.LeftGrabLine.Y2 = this.Trans.CanvasYAxisMax;
                    this.RightGrabLine.X1 = this.RightGrabLine.X2 = this.Trans.GetCanvasXAxisValue(this.GrabberFrequencyRightValue);
                    this.RightGrabLine.Y1 = this.Trans.CanvasYAxisMin;
                    this.RightGrabLine.Y2 = this.Trans.CanvasYAxisMax;

                    // 更新零轴
                    this.ZeroValueLine.X1 = this.Trans.CanvasXAxisMin;
                    this.ZeroValueLine.X2 = this.Trans.CanvasXAxisMax;
                    // The zero line uses the Y position of level 0.0. With bounds of -12 to 12 it
                    // sits mid-height, and with bounds entirely above 0 it falls outside the level
                    // range.
                    this.ZeroValueLine.Y1 = this.ZeroValueLine.Y2 = this.Trans.GetCanvasYAxisValue(0.0);
                }
                catch
                {
                    return;
                }
            }
        }

        /// <summary>
        /// This mapping runs only once a transformer exists. Each grid-location list from the base
        /// class is converted into canvas lines only when it is non-null.
        /// </summary>
        protected override void UpdateBackgroundGrids()
        {
            if (this.Trans != null)
            {
                if (this.HGridYLocations != null)
                {
                    this.HGridLines = this.Trans.GetHorizontalGridLines(this.HGridYLocations);
                }

                if (this.VGridXLocations != null)
                {
                    this.VGridLines = this.Trans.GetVerticalGridLines(this.VGridXLocations);
                }

                // 设置delta[20-100] delta[100-1K] delta[1K-10K] 的显示宽度.
                this.FrequencyDelta20To100 = Math.Abs(this.Trans.GetCanvasXAxisValue(this.Frequency100) - this.Trans.GetCanvasXAxisValue(this.Frequency20));
                this.FrequencyDelta100To1K = Math.Abs(this.Trans.GetCanvasXAxisValue(this.Frequency1K) - this.Trans.GetCanvasXAxisValue(this.Frequency100));
                this.FrequencyDelta1KTo10K = Math.Abs(this.Trans.GetCanvasXAxisValue(this.Frequency10K) - this.Trans.GetCanvasXAxisValue(this.Frequency1K));
            }
        }

        /// <summary>
        /// The base colouring runs first. The band grids are then coloured only when all four exist
        /// and both canvas brushes are SolidColorBrush. Otherwise they keep their earlier
        /// background.
        /// </summary>
        protected override void UpdateBackgroundColor()
        {
            base.UpdateBackgroundColor();
            if ((this.Delta20To100Grid != null) && (this.Delta100To1KGrid != null) && (this.Delta1KTo10KGrid != null) && (this.Delta10KUpGrid != null))
            {
                // 转换画刷类型
                SolidColorBrush begin = this.CanvasBackground as SolidColorBrush;
                SolidColorBrush end = this.CanvasIntensityBackground as SolidColorBrush;
                if ((begin != null) && (end != null))
                {
                    // 创建颜色变化画刷
                    LinearGradientBrush tmp = new LinearGradientBrush(begin.Color, end.Color, new Point(0.0, 0.5), new Point(1.0, 0.5));

                    // 绑定背景色
                    this.Delta20To100Grid.Background = this.Delta100To1KGrid.Background = this.Delta1KTo10KGrid.Background = this.Delta10KUpGrid.Background = tmp;
                }
            }
        }

        #endregion
    }
}
