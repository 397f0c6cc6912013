namespace Lanterex.Windows.Controls.Graphs
{
    using System;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Meter for the reduced gain of a DSP compressor/limitor. This is an customized edition of the slider class
    /// </summary>
    [TemplatePart(Name = "PART_ReducedGainBorder", Type = typeof(Border))]
    public class DSPGraphMeter : RangeBase
    {
        #region Dependency Properties
        /// <summary>
        /// Is the compressor/limitor bypassed
        /// </summary>
        public static readonly DependencyProperty IsBypassedProperty =
            DependencyProperty.Register("IsBypassed", typeof(bool), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsBypassedValueChanged));

        /// <summary>
        /// Disable the meter decay operation of the control
        /// </summary>
        public static readonly DependencyProperty IsDecayDisabledProperty =
            DependencyProperty.Register("IsDecayDisabled", typeof(bool), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Swap the input gain and output level values on the reduced gain meter
        /// </summary>
        public static readonly DependencyProperty IsMeterWithIOLevelsProperty =
            DependencyProperty.Register("IsMeterWithIOLevels", typeof(bool), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Output level value to trigger the meter reduction
        /// </summary>
        public static readonly DependencyProperty OutputLevelValueProperty =
            DependencyProperty.Register("OutputLevelValue", typeof(double), typeof(DSPGraphMeter), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnGainLevelValueChanged));

        /// <summary>
        /// Input gain value to trigger the meter reduction
        /// </summary>
        public static readonly DependencyProperty InputGainValueProperty =
            DependencyProperty.Register("InputGainValue", typeof(double), typeof(DSPGraphMeter), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnGainLevelValueChanged));

        /// <summary>
        /// Background of the border that holds the graph meter
        /// </summary>
        public static readonly DependencyProperty MeterBorderBackgroundProperty =
            DependencyProperty.Register("MeterBorderBackground", typeof(System.Windows.Media.Brush), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Border brush of the border that holds the graph meter
        /// </summary>
        public static readonly DependencyProperty MeterBorderBrushProperty =
            DependencyProperty.Register("MeterBorderBrush", typeof(System.Windows.Media.Brush), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Fill of the rectangle that is the reduced gain meter
        /// </summary>
        public static readonly DependencyProperty ReducedGainBorderBrushProperty =
            DependencyProperty.Register("ReducedGainBorderBrush", typeof(System.Windows.Media.Brush), typeof(DSPGraphMeter), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        private Timer _decayTimer;
        private Border _ControlBorder;
        private Border _ZeroLineBorder;
        private Border _ReducedGainBorder;
        private Grid _BaseGainGrid;
        private CanvasTransformer.CanvasTransformerBase _trans;
        private DateTime _LastUpdate = DateTime.Now;
        private double _DecayPercentage = 1;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DSPGraphMeter"/> class.
        /// </summary>
        public DSPGraphMeter()
            : base()
        {
            this.DecayTimer = new Timer(100.0);
            this.Loaded += this.control_Loaded;
            this.Unloaded += this.control_Unloaded;
            
            this.Foreground = new SolidColorBrush(Color.FromRgb(52, 97, 153));
            this.Background = new SolidColorBrush(Color.FromRgb(169, 169, 169));
        }

        /// <summary>
        /// Initializes static members of the <see cref="DSPGraphMeter"/> class.
        /// </summary>
        static DSPGraphMeter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPGraphMeter), new FrameworkPropertyMetadata(typeof(DSPGraphMeter)));
        }
        #endregion // Constructor

        #region Properites
        /// <summary>
        /// Gets or sets the decay timer.
        /// </summary>
        /// <value>The decay timer.</value>
        protected Timer DecayTimer
        {
            get { return _decayTimer; }
            set
            {
                if (_decayTimer != null)
                {
                    _decayTimer.Elapsed -= this.decayTimer_Elapsed;
                }

                _decayTimer = value;

                if (_decayTimer != null)
                {
                    _decayTimer.Elapsed += this.decayTimer_Elapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets the control border.
        /// </summary>
        /// <value>The control border.</value>
        protected Border ControlBorder
        {
            get
            {
                return _ControlBorder;
            }

            set
            {
                if (_ControlBorder != null)
                {
                    _ControlBorder.SizeChanged -= this.control_SizeChanged;
                    _ControlBorder.IsEnabledChanged -= this.control_IsEnabledChanged;
                }

                _ControlBorder = value;

                if (_ControlBorder != null)
                {
                    _ControlBorder.SizeChanged += this.control_SizeChanged;
                    _ControlBorder.IsEnabledChanged += this.control_IsEnabledChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the zero line border.
        /// </summary>
        /// <value>The zero line border.</value>
        protected Border ZeroLineBorder
        {
            get
            {
                return _ZeroLineBorder;
            }

            set
            {
                var oldvalue = _ZeroLineBorder;
                _ZeroLineBorder = value;
            }
        }

        /// <summary>
        /// Gets or sets the reduced gain border.
        /// </summary>
        /// <value>The reduced gain border.</value>
        protected Border ReducedGainBorder
        {
            get
            {
                return _ReducedGainBorder;
            }

            set
            {
                var oldvalue = _ReducedGainBorder;
                _ReducedGainBorder = value;
            }
        }

        /// <summary>
        /// Gets or sets the base gain grid.
        /// </summary>
        /// <value>The base gain grid.</value>
        protected Grid BaseGainGrid
        {
            get
            {
                return _BaseGainGrid;
            }

            set
            {
                var oldvalue = _BaseGainGrid;
                _BaseGainGrid = value;
            }
        }

        /// <summary>
        /// Gets or sets the transformer.
        /// </summary>
        /// <value>The transformer.</value>
        public CanvasTransformer.CanvasTransformerBase Trans
        {
            get
            {
                return _trans;
            }

            set
            {
                var oldvalue = _trans;
                _trans = value;
            }
        }

        /// <summary>
        /// Is the compressor/limitor bypassed
        /// </summary>
        public bool IsBypassed
        {
            get
            {
                return (bool)GetValue(IsBypassedProperty);
            }

            set
            {
                SetValue(IsBypassedProperty, value);
            }
        }

        /// <summary>
        /// Disable the meter decay operation during compressor/limitor gain reduction
        /// </summary>
        public bool IsDecayDisabled
        {
            get
            {
                return (bool)GetValue(IsDecayDisabledProperty);
            }

            set
            {
                SetValue(IsDecayDisabledProperty, value);
            }
        }

        /// <summary>
        /// Swap input gain and output gain on the meter reduction.
        /// </summary>
        public bool IsMeterWithIOLevels
        {
            get
            {
                return (bool)GetValue(IsMeterWithIOLevelsProperty);
            }

            set
            {
                SetValue(IsMeterWithIOLevelsProperty, value);
            }
        }

        /// <summary>
        /// Output level for compressor/limitor
        /// </summary>
        public double OutputLevelValue
        {
            get
            {
                return (double)GetValue(OutputLevelValueProperty);
            }

            set
            {
                SetValue(OutputLevelValueProperty, value);
            }
        }

        /// <summary>
        /// Input gain for compressor/limitor
        /// </summary>
        public double InputGainValue
        {
            get
            {
                return (double)GetValue(InputGainValueProperty);
            }

            set
            {
                SetValue(InputGainValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background of the border that holds the graph meter
        /// </summary>
        public Brush MeterBorderBackground
        {
            get
            {
                return (Brush)GetValue(MeterBorderBackgroundProperty);
            }

            set
            {
                SetValue(MeterBorderBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the border brush of the border that holds the graph meter
        /// </summary>
        public Brush MeterBorderBrush
        {
            get
            {
                return (Brush)GetValue(MeterBorderBrushProperty);
            }

            set
            {
                SetValue(MeterBorderBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the border brush of the reduced gain rectangle
        /// </summary>
        public Brush ReducedGainBorderBrush
        {
            get
            {
                return (Brush)GetValue(ReducedGainBorderBrushProperty);
            }

            set
            {
                SetValue(ReducedGainBorderBrushProperty, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ControlBorder = this.GetTemplateChild("PART_ControlBorder") as Border;
            this.ZeroLineBorder = this.GetTemplateChild("PART_ZeroLineBorder") as Border;
            this.ReducedGainBorder = this.GetTemplateChild("PART_ReducedGainBorder") as Border;
            this.BaseGainGrid = this.GetTemplateChild("PART_BaseGainGrid") as Grid;
            this.SetEmptyMeter();
        }

        /// <summary>
        /// Called when the minumum caused a change on this instance of the meter
        /// </summary>
        /// <param name="oldMinimum">The old minimum</param>
        /// <param name="newMinimum">The new minimum</param>
        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            this.UpdateMeterTrans();
        }

        /// <summary>
        /// Called when the maximum caused a change on this instance of the meter
        /// </summary>
        /// <param name="oldMaximum">The old maximum</param>
        /// <param name="newMaximum">The new maximum</param>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            this.UpdateMeterTrans();
        }

        /// <summary>
        /// Starts the decay timer when the control is loaded
        /// </summary>
        private void control_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsDecayDisabled && !this.IsBypassed)
            {
                this.DecayTimer.Start();
            }
        }

        /// <summary>
        /// Stops the decay timer when the control is unloaded
        /// </summary>
        private void control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.DecayTimer.Stop();
        }

        /// <summary>
        /// Updates the meter transformer (handles it null or not and allows updating less manually)
        /// </summary>
        private void UpdateMeterTrans()
        {
            this.Trans = new CanvasTransformer.CanvasCompressorLimitorTransformer(this.Maximum, this.Minimum, this.Maximum, this.Minimum);
            this.Trans.ConvertRatio(this.ActualHeight, this.ActualHeight);
        }

        /// <summary>
        /// Clear meter (use if the control is disabled)
        /// </summary>
        private void SetEmptyMeter()
        {
            if (this.ReducedGainBorder != null && this.BaseGainGrid != null)
            {
                this.ReducedGainBorder.Height = 0;
                this.ReducedGainBorder.Margin = new Thickness(0);
                this.BaseGainGrid.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Handles the event raised when the IsEnable dependency property changes
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void control_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ControlBorder != null && this.ReducedGainBorder != null && this.BaseGainGrid != null)
            {
                if (!this.ControlBorder.IsEnabled)
                {
                    this.SetEmptyMeter();
                }
                else
                {
                    this.BaseGainGrid.Background = this.Background;
                }
            }
        }

        /// <summary>
        /// Handles the event raised when the size of the control changes
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateMeterTrans();
            this.UpdateZeroLine();
        }

        /// <summary>
        /// Handles the event raised when the decay timer elapses
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs" /> instance containing the event data.</param>
        private void decayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.Trans != null && this.ReducedGainBorder != null)
            {
                if (this._LastUpdate.Ticks + 500000 < DateTime.Now.Ticks)
                {
                    if (this._DecayPercentage == 1)
                    {
                        this._DecayPercentage = 1.002;
                    }
                    else
                    {
                        this._DecayPercentage = this._DecayPercentage * this._DecayPercentage;
                    }

                    Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            this.UpdateMeter();
                        }));
                }
            }
        }

        /// <summary>
        /// Handles the input gain / output level value change
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnGainLevelValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPGraphMeter graphmeter = d as DSPGraphMeter;
            if (graphmeter != null)
            {
                if (graphmeter.Trans != null && graphmeter.ReducedGainBorder != null && !graphmeter.IsBypassed)
                {
                    graphmeter._DecayPercentage = 1;
                    graphmeter.UpdateMeter();
                    graphmeter._LastUpdate = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Handles the is bypassed boolean value change
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnIsBypassedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSPGraphMeter graphmeter = d as DSPGraphMeter;
            if (graphmeter != null)
            {
                if (!graphmeter.IsDecayDisabled)
                {
                    if (graphmeter.IsBypassed)
                    {
                        graphmeter.DecayTimer.Stop();
                    }
                    else
                    {
                        graphmeter.DecayTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Method to update the meter with the input/output values or decay one
        /// </summary>
        private void UpdateMeter()
        {
            if (this.ReducedGainBorder != null && this.BaseGainGrid != null && this.Trans != null)
            {
                if (this._DecayPercentage < 2000)
                {
                    this.BaseGainGrid.Background = this.Background;

                    double inputGain = this.InputGainValue * this._DecayPercentage;
                    if (inputGain <= Minimum)
                    {
                        inputGain = Minimum;
                        this.ReducedGainBorder.Height = 0;
                    }
                    else if (this.InputGainValue == this.OutputLevelValue)
                    {
                        this.ReducedGainBorder.Height = 0;
                    }
                    else
                    {
                        this.ReducedGainBorder.Height = (Math.Abs(this.Trans.GetCanvasYAxisValue(this.OutputLevelValue) - this.Trans.GetCanvasYAxisValue(inputGain)));
                    }

                    if (this.InputGainValue > this.OutputLevelValue && IsMeterWithIOLevels)
                    {
                        this.ReducedGainBorder.Margin = new Thickness(0, Math.Abs(Trans.CanvasYAxisMax - this.Trans.GetCanvasYAxisValue(inputGain)), 0.0, 0.0);
                    }
                    else
                    {
                        this.ReducedGainBorder.Margin = new Thickness(0, Math.Abs(this.Trans.CanvasYAxisMax - this.Trans.GetCanvasYAxisValue(OutputLevelValue)), 0.0, 0.0);
                    }
                }
                else
                {
                    SetEmptyMeter();
                }
            }
        }

        /// <summary>
        /// Updates the zero line height
        /// </summary>
        private void UpdateZeroLine()
        {
            if (this.ZeroLineBorder != null && this.Trans != null)
            {
                this.ZeroLineBorder.Margin = new Thickness(0, Math.Abs(Trans.CanvasYAxisMax - this.Trans.GetCanvasYAxisValue(0)), 0.0, 0.0);
            }
        }
        #endregion // Methods
    }
}
