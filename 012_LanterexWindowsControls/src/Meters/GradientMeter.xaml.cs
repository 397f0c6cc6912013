/*
 * Draws a vertical dB level meter: a two-part colour gradient is covered from the top by a
 * background rectangle whose height tracks the level, with a 2-pixel peak mark, a clip LED strip
 * and a tick scale beside it. Callers write Level, which only stores a target value and may latch
 * clipping. A periodic timer calls decay, which eases the shown value toward that target, moves
 * the peak and clip state, converts dB to pixel rows and redraws on the UI thread. Sizes, the
 * scale and brushes are rebuilt from fields whenever a layout or colour property changes or the
 * control is resized.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Lanterex.Windows.Controls.Meters
{
    /// <summary>
    /// Interaction logic for GradientMeter.xaml
    /// </summary>
    [Obsolete("The GradientMeter was accidently released way back in version 0.0.0.48 while doing research. This control was never tested. \r\n" +
              "I am leaving this control in this library for educational purposes. Specifically, drawing tick lines.", true)]
    public partial class GradientMeter : UserControl
    {
        /// <summary>
        /// None never latches clipping, Timed clears it after ClipHoldSeconds, and Hold is never
        /// cleared by decayClipBar.
        /// </summary>
        public enum eClipStyle { None, Timed, Hold };
        private enum eTimerTest { SystemThreading, SystemTimers, WindowsDispatcher };
        /// <summary>
        /// Chooses which of the three timer kinds initTimer creates, and how MeteringRate and
        /// fillMeterInDecay treat it; it is fixed at SystemTimers here.
        /// </summary>
        private eTimerTest m_ettTimer = eTimerTest.SystemTimers;

        /// <summary>
        /// Hides the base property; setting it also enables the readout, clears its text and
        /// redraws at once, so turning it off shows the offline gradient right away.
        /// </summary>
        public bool IsEnabled { get { return base.IsEnabled; } set { base.IsEnabled = value; tbValue.IsEnabled = value; tbValue.Text = ""; fillMeter(); } }
        public bool MetersOn { get { return IsEnabled; } set { IsEnabled = value; } }

        /// <summary>
        /// Shapes on canvasMeter whose z-order comes from intShapes: m_rectBack covers the
        /// gradients from the top down to the current level, and m_rectPeak draws over it.
        /// </summary>
        private Rectangle m_rectBack;
        private Rectangle m_rectPeak;
        private Rectangle m_rectTop;
        private Rectangle m_rectBottom;
        private Rectangle m_rectZero;
        private Rectangle m_rectColorTransitionLevel;

        private SolidColorBrush m_brPeak;
        private SolidColorBrush m_brBack;
        private LinearGradientBrush m_gbrOffline;
        private LinearGradientBrush m_gbrTop;
        private LinearGradientBrush m_gbrBottom;
        private SolidColorBrush m_brZero;
        private SolidColorBrush m_brColorTransitionLevel;
        private SolidColorBrush m_brLEDOff;

        private Color m_cTop = Colors.Red;
        private Color m_cBottom = Colors.Lime;
        private Color m_cMiddle = Colors.Yellow;
        private Color m_cMeterBackColor = Colors.Black;
        private Color m_cMeterTextForeColor = Colors.Lime;
        private Color m_cPeak = Colors.Red;
        private Color m_cOfflineStart = Colors.Gray;
        private Color m_cOfflineEnd = Colors.LightGray;
        private Color m_cBorderStart = Colors.LightGray;
        private Color m_cBorderEnd = Colors.LightGray;
        private Color m_cLEDOn = Colors.Red;
        /// <summary>
        /// Scale range in dB; convertDBToPixel maps m_fMax to row 0 and m_fMin to the bottom of the
        /// canvas.
        /// </summary>
        private float m_fMax = 20;
        private float m_fMin = -30;
        private float m_fColorTransitionLevelDB = -10;

        /// <summary>
        /// m_fVal is the displayed level that decay moves toward m_fProposedVal, the last value
        /// accepted by Level; both start at -100, below the default range.
        /// </summary>
        private float m_fVal = -100;
        private float m_fOldVal = 0;
        private float m_fProposedVal = -100;
        /// <summary>
        /// Pixel rows measured from the top of canvasMeter: m_dCurFillLevelPixels is the height of
        /// the covering rectangle and m_dPeakLevelPixels is the row of the peak mark.
        /// </summary>
        private double m_dCurFillLevelPixels = 0;
        private double m_dMeterHeightPixels;
        private double m_dMeterWidthPixels;
        private float m_fPeak = 0;
        private float m_fOldPeak = 0;
        private double m_dPeakLevelPixels;
        private int m_iTickCount;

        private System.Threading.Timer m_tmrDecayThreading;
        private System.Timers.Timer m_tmrDecayTimers;
        private DispatcherTimer m_tmrDecayDispatcher;

        /// <summary>
        /// Timestamps compared in 100 ns ticks: the last decay run, the last Level write, the last
        /// peak rise, the clip latch and the last readout refresh.
        /// </summary>
        private DateTime m_dtLastDecayTimerCall = DateTime.Now;
        private DateTime m_dtLastUpdate = DateTime.Now;
        private DateTime m_dtLastPeakUpdate = DateTime.Now;
        private DateTime m_dtLastClipUpdate = DateTime.Now;
        private DateTime m_dtLastTextUpdate = DateTime.Now;

        /// <summary>
        /// Decay timer period in ms; decay converts it to ticks, so 40 ms is 400,000.
        /// </summary>
        private int m_iDecayTimerPeriodMs = 40;
        private readonly object m_oDecayLock = new object();
        /// <summary>
        /// Level latches clipping at or above m_fMax minus this many dB, which is 19 dB with the
        /// defaults.
        /// </summary>
        private int m_iClipThreshold = 1;
        /// <summary>
        /// 10,000,000 ticks is one second of peak hold; 2,500,000 ticks limits readout refreshes to
        /// one every 0.25 s.
        /// </summary>
        private const long m_lPeakLevelHoldTicks = 10000000;
        private const long m_lTextUpdateRateTicks = 2500000;

        private eClipStyle m_ecsClipStyle = eClipStyle.Timed;
        private int m_iClipHoldSeconds = 5;
        private bool m_bClipping = false;
        private bool m_bAllowDecay = true;
        /// <summary>
        /// 50,000,000 ticks, matching the default ClipHoldSeconds of 5.
        /// </summary>
        private long m_lClipLevelHoldTicks = 50000000;
        private bool m_bTextBox = true;
        private bool m_bLabels = true;
        private bool m_bScaleOnly = false;

        /// <summary>
        /// Tick geometry in device-independent pixels; drawScale recomputes m_dTickLengthLongPixels
        /// as twice m_dTickLengthPixels.
        /// </summary>
        private double m_dTickThickPixles = 1;
        private double m_dTickLengthPixels = 2;
        private double m_dTickLengthLongPixels = 2;
        private double m_dTickFontSize = 8;
        private double m_dTickMeterMarginPixels = 2;
        #region Properties

        /// <summary>
        /// Display meter value text box
        /// </summary>
        [Description("Display meter value text box")]
        [Category("Layout")]
        [DefaultValue("True")]
        public bool EnabledTextBox
        {
            get { return m_bTextBox; }
            set
            {
                m_bTextBox = value;
                if (value)
                {
                    tbValue.Visibility = Visibility.Visible;
                }
                else
                {
                    tbValue.Visibility = Visibility.Collapsed;
                }
                // Reruns the layout; without the text box the bottom grid row collapses and the
                // meter gains its 20 pixels.
                initSize();
            }
        }

        /// <summary>
        /// Enables text labels for meter.
        /// </summary>
        [Description("Enables text labels for meter.")]
        [Category("Layout")]
        [DefaultValue("True")]
        public bool EnableLabels
        {
            get { return m_bLabels; }
            set
            {
                m_bLabels = value;
                initSize();
            }
        }

        /// <summary>
        /// Shows only the scale - not gradient meter.
        /// </summary>
        [Description("Shows only the scale - not gradient meter.")]
        [Category("Layout")]
        [DefaultValue("False")]
        public bool ScaleOnly
        {
            get { return m_bScaleOnly; }
            set
            {
                m_bScaleOnly = value;
                initSize();
            }
        }

        public new Brush Foreground { get { return base.Foreground; } set { base.Foreground = value; } }
        /// <summary>
        /// Also paints the scale canvas so the column beside the meter matches.
        /// </summary>
        public new Brush Background { get { return base.Background; } set { base.Background = value; canvasScale.Background = value; } }

        /// <summary>
        /// The maximum meter level displayed, in dB
        /// </summary>
        [Description("The maximum meter level displayed, in dB")]
        [Category("Layout")]
        public float Max
        {
            get
            {
                return m_fMax;
            }
            set
            {
                if (value > 100)
                    value = 100;

                m_fMax = value;
                initSize();
            }
        }

        /// <summary>
        /// The minimum meter level displayed, in dB
        /// </summary>
        [Description("The minimum meter level displayed, in dB")]
        [Category("Layout")]
        public float Min
        {
            get
            {
                return m_fMin;
            }
            set
            {
                if (value < -200)
                    value = -200;

                m_fMin = value;
                initSize();
            }
        }

        /// <summary>
        /// Default meter level to display, in dB
        /// </summary>
        [Description("Default meter level to display, in dB")]
        [Category("Layout")]
        public float Level
        {
            get
            {
                return m_fVal;
            }
            set
            {
                // Values outside -200..100 dB, and NaN, are dropped entirely and the previous
                // target stays; values inside that range are then clamped to Min..Max, so 25 dB
                // with Max 20 becomes 20.
                if (value < -200 || 100 < value || float.IsNaN(value))
                    return;

                if (value > m_fMax)
                    value = m_fMax;
                else if (value < m_fMin)
                    value = m_fMin;

                // Only the target is stored here, and m_fVal moves toward it on later timer ticks;
                // the timestamp keeps decayMeterBar from resetting the meter for 1.5 s.
                m_fProposedVal = value;
                m_dtLastUpdate = DateTime.Now;

                // Clipping latches here and is cleared only by decayClipBar; with Max 20 and a 1
                // dB region, any value of 19 dB or more lights the LED.
                if (!m_bClipping)
                {
                    if (m_ecsClipStyle != eClipStyle.None && m_fProposedVal >= m_fMax - m_iClipThreshold)
                    {
                        m_bClipping = true;
                        m_dtLastClipUpdate = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Allows continuing movement of indicator for stale data.
        /// </summary>
        public bool AllowDecay
        {
            // When false, decayMeterBar copies the target straight into m_fVal and skips the
            // stale-data reset.
            get { return m_bAllowDecay; }
            set { m_bAllowDecay = value; }
        }

        public int ClipRegionWidth
        {
            get
            {
                return m_iClipThreshold;
            }
            set
            {
                // A negative width becomes 0, so only values at Max latch clipping; a width beyond
                // the range becomes the range plus one, for example 51 for 20 to -30.
                if (value < 0)
                    value = 0;

                if (value > Max - Min)
                    value = (int)(Max - Min + 1);

                m_iClipThreshold = value;
            }
        }
        /// <summary>
        /// Determines when to stop showing clip.
        /// </summary>
        public eClipStyle ClipStyle
        {
            get { return m_ecsClipStyle; }
            set { m_ecsClipStyle = value; }
        }

        /// <summary>
        /// How long to hold clip.
        /// </summary>
        public int ClipHoldSeconds
        {
            get
            {
                return m_iClipHoldSeconds;
            }
            set
            {
                // The range is 1..65535 s; 65535 × 1000 still fits in an int before the multiply
                // by 10000L widens the result to long ticks, so 5 s gives 50,000,000.
                if (value < 1)
                    value = 1;

                if (value > 65535)
                    value = 65535;

                m_iClipHoldSeconds = value;
                m_lClipLevelHoldTicks = 10000L * (m_iClipHoldSeconds * 1000);
            }
        }

        /// <summary>
        /// Refresh rate of the meter, in ms.
        /// </summary>
        public int MeteringRate
        {
            get
            {
                return m_iDecayTimerPeriodMs;
            }
            set
            {
                // Clamped to at least 10 ms and pushed to whichever timer initTimer created; the
                // null checks cover the two timer kinds that were not created.
                if (value < 10)
                    value = 10;

                m_iDecayTimerPeriodMs = value;
                switch (m_ettTimer)
                {
                    case eTimerTest.SystemThreading:

                        if (m_tmrDecayThreading != null)
                            m_tmrDecayThreading.Change(value, value);

                        break;
                    case eTimerTest.SystemTimers:

                        if (m_tmrDecayTimers != null)
                            m_tmrDecayTimers.Interval = value;

                        break;

                    case eTimerTest.WindowsDispatcher:

                        if (m_tmrDecayDispatcher != null)
                            m_tmrDecayDispatcher.Interval = TimeSpan.FromTicks(value);

                        break;
                }
            }
        }

        #region Colors
        /// <summary>
        /// The color of inactive portion of the meter and the background of the textbox
        /// </summary>
        [Description("The color of inactive portion of the meter and the background of the textbox")]
        public Color MeterBackColor
        {
            get { return m_cMeterBackColor; }
            set
            {
                m_cMeterBackColor = value;
                // Every colour setter rebuilds all brushes through initColors, which replaces the
                // rectangles' fills.
                initColors();
            }
        }

        /// <summary>
        /// The color of the text in the textbox below the meter.
        /// </summary>
        [Description("The color of the text in the textbox below the meter.")]
        public Color MeterTextForeColor
        {
            get { return m_cMeterTextForeColor; }
            set
            {
                m_cMeterTextForeColor = value;
                initColors();
            }
        }

        /// <summary>
        /// The color at the topmost value of the meter.
        /// </summary>
        [Description("The color at the topmost value of the meter.")]
        public Color TopColor
        {
            get
            {
                return m_cTop;
            }
            set
            {
                m_cTop = value;
                initColors();
            }
        }

        /// <summary>
        /// The color at the bottommost value of the meter.
        /// </summary>
        [Description("The color at the bottommost value of the meter.")]
        public Color BottomColor
        {
            get
            {
                return m_cBottom;
            }
            set
            {
                m_cBottom = value;
                initColors();
            }
        }

        /// <summary>
        /// The color at the transition point of the meter.
        /// </summary>
        [Description("The color at the transition point of the meter.")]
        public Color MiddleColor
        {
            get
            {
                return m_cMiddle;
            }
            set
            {
                m_cMiddle = value;
                initColors();
            }
        }
        #endregion

        /// <summary>
        /// Color transition level, in dB
        /// </summary>
        [Description("Color transition level, in dB")]
        public float ColorTransitionLevel
        {
            get
            {
                return m_fColorTransitionLevelDB;
            }
            set
            {
                // Moves the boundary between the two gradient rectangles; initSize recomputes
                // their heights.
                m_fColorTransitionLevelDB = value;
                initSize();
            }
        }

        #endregion

        public GradientMeter()
        {
            // Must run first so the named elements from the markup exist before init uses them.
            InitializeComponent();

            init();
        }
        private void init()
        {
            // The order below matters: the shapes must exist before initColors sets their fills
            // and initSize sizes them, and the timer starts last so its first tick finds
            // everything built.
            SnapsToDevicePixels = true;

            intShapes();
            initColors();
            initSize();
            initTimer();
        }

        private void intShapes()
        {
            m_rectBack = new Rectangle();
            m_rectPeak = new Rectangle();
            m_rectTop = new Rectangle();
            m_rectBottom = new Rectangle();
            m_rectZero = new Rectangle();
            m_rectColorTransitionLevel = new Rectangle();

            // Insertion order sets the z-order, because later children draw on top: m_rectBack
            // hides the gradients and the transition line above the level, and m_rectPeak sits
            // above m_rectBack.
            canvasMeter.Children.Insert(0, m_rectTop);
            canvasMeter.Children.Insert(1, m_rectBottom);
            canvasMeter.Children.Insert(2, m_rectColorTransitionLevel);
            canvasMeter.Children.Insert(3, m_rectZero);
            canvasMeter.Children.Insert(4, m_rectBack);
            canvasMeter.Children.Insert(5, m_rectPeak);
        }

        private void initColors()
        {
            // New brushes are made on each call; the text box shares the meter's background
            // colour.
            tbValue.Background = new SolidColorBrush(m_cMeterBackColor);
            tbValue.Foreground = new SolidColorBrush(m_cMeterTextForeColor);

            m_brPeak = new SolidColorBrush(m_cPeak);
            m_brBack = new SolidColorBrush(m_cMeterBackColor);
            m_gbrOffline = new LinearGradientBrush(m_cOfflineStart, m_cOfflineEnd, 0);
            // Angle 90 runs the gradient vertically, so the top rectangle fades from TopColor down
            // to MiddleColor and the bottom one from MiddleColor to BottomColor; the offline brush
            // at angle 0 runs horizontally.
            m_gbrTop = new LinearGradientBrush(m_cTop, m_cMiddle, 90);
            m_gbrBottom = new LinearGradientBrush(m_cMiddle, m_cBottom, 90);
            m_brZero = new SolidColorBrush(Colors.Red);
            m_brColorTransitionLevel = new SolidColorBrush(m_cBottom);
            // The LED canvas's initial background becomes the off brush, which fillMeter swaps
            // back in whenever clipping is not latched.
            if (m_brLEDOff == null)
                m_brLEDOff = (SolidColorBrush)canvasLED.Background;

            m_rectTop.Fill = m_gbrTop;
            m_rectBottom.Fill = m_gbrBottom;
            m_rectBack.Fill = m_brBack;
            m_rectPeak.Fill = m_brPeak;
            m_rectZero.Fill = m_brZero;
            m_rectColorTransitionLevel.Fill = m_brColorTransitionLevel;
        }


        private void initSize()
        {
            initMeterSize();
            // The scale is redrawn only when labels are on; otherwise its ticks and labels are
            // removed.
            if (m_bLabels)
            {
                drawScale();
            }
            else
            {
                canvasScale.Children.Clear();
            }
        }
        private void initMeterSize()
        {
            if (m_bLabels)
            {
                // Uses the Width property, 60 in the markup, rather than the rendered width: with
                // labels the meter gets half of it, 30 pixels, and the scale column gets the same.
                canvasMeter.Width = Width / 2;
                grid.ColumnDefinitions[1].Width = new GridLength(canvasMeter.Width);
            }
            else
            {
                canvasMeter.Width = Width;
                grid.ColumnDefinitions[1].Width = new GridLength(0);
            }

            if (m_bTextBox)
            {
                // Subtracts the fixed LED row and, when shown, the text row: 200 - 10 - 20 gives
                // 170 pixels.
                canvasMeter.Height = Height - grid.RowDefinitions[0].MaxHeight - grid.RowDefinitions[2].MaxHeight;
                grid.RowDefinitions[2].Height = new GridLength(grid.RowDefinitions[2].MaxHeight);
            }
            else
            {
                canvasMeter.Height = Height - grid.RowDefinitions[0].MaxHeight;
                grid.RowDefinitions[2].Height = new GridLength(0);
            }

            m_dMeterHeightPixels = canvasMeter.Height;
            m_dMeterWidthPixels = canvasMeter.Width;

            // Resets the cover to full height, which hides all of the gradient until the next
            // decay redraw.
            m_dCurFillLevelPixels = m_dMeterHeightPixels;

            m_rectTop.Width = m_dMeterWidthPixels;
            // The top rectangle spans from row 0 down to the transition row: -10 dB in a 20..-30
            // dB range over 170 pixels gives 102.
            m_rectTop.Height = convertDBToPixel(m_fColorTransitionLevelDB);
            m_rectTop.Margin = new Thickness(0);

            m_rectBottom.Width = m_dMeterWidthPixels;
            // The bottom rectangle fills the rest, 68 pixels starting at row 102, so the two
            // gradients meet at the transition level.
            m_rectBottom.Height = m_dMeterHeightPixels - m_rectTop.Height;
            m_rectBottom.Margin = new Thickness(0, m_dMeterHeightPixels - m_rectBottom.Height, 0, 0);

            m_rectColorTransitionLevel.Width = m_dMeterWidthPixels;
            // The 2-pixel transition line is hidden when its level lies outside the scale.
            if (m_fColorTransitionLevelDB > m_fMax || m_fColorTransitionLevelDB < m_fMin)
                m_rectColorTransitionLevel.Height = 0;
            else
                m_rectColorTransitionLevel.Height = 2;

            m_rectColorTransitionLevel.Margin = new Thickness(0, m_rectTop.Height, 0, 0);

            m_rectBack.Width = m_dMeterWidthPixels;
            m_rectBack.Height = m_dMeterHeightPixels;
            m_rectBack.Margin = new Thickness(0);

            m_rectPeak.Width = m_dMeterWidthPixels;
            m_rectPeak.Height = 0;
            m_rectPeak.Margin = new Thickness(0);

            m_rectZero.Width = m_dMeterWidthPixels;
            m_rectZero.Height = m_dMeterHeightPixels * .75 / (m_fMax - m_fMin);
            if (m_rectZero.Height < 5)
                m_rectZero.Height = 5;

            // Placed at the 0 dB row, which is 68 with the default range and height.
            m_rectZero.Margin = new Thickness(0, convertDBToPixel(0), 0, 0);
            m_rectZero.Height = 0;
        }

        private void initTimer()
        {
            // System.Threading and System.Timers callbacks run on pool threads, so decay reaches
            // the UI through fillMeterInDecay; the DispatcherTimer ticks on the UI thread.
            switch (m_ettTimer)
            {
                case eTimerTest.SystemThreading:
                    m_tmrDecayThreading = new System.Threading.Timer(new System.Threading.TimerCallback(decay), null, m_iDecayTimerPeriodMs, m_iDecayTimerPeriodMs);
                    break;

                case eTimerTest.SystemTimers:
                    m_tmrDecayTimers = new System.Timers.Timer(m_iDecayTimerPeriodMs);
                    m_tmrDecayTimers.Elapsed += m_tmrUpdateMeter_Elapsed;
                    m_tmrDecayTimers.Start();
                    Unloaded += (s, e) => m_tmrDecayTimers.Stop();
                    Loaded += (s, e) => m_tmrDecayTimers.Start();
                    break;

                case eTimerTest.WindowsDispatcher:
                    m_tmrDecayDispatcher = new DispatcherTimer();
                    m_tmrDecayDispatcher.Interval = TimeSpan.FromTicks(m_iDecayTimerPeriodMs);
                    m_tmrDecayDispatcher.Tick += m_tmrDecayDispatcher_Tick;
                    m_tmrDecayDispatcher.Start();
                    break;
            }
        }

        private void m_tmrUpdateMeter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            decay(null);
        }
        private void m_tmrDecayDispatcher_Tick(object sender, EventArgs e)
        {
            decay(null);
        }

        private void drawScale()
        {
            // Clears the canvas first so that repeated calls on resize do not stack ticks.
            canvasScale.Children.Clear();
            canvasScale.Margin = new Thickness(m_dTickMeterMarginPixels, 0, 0, 0);

            m_dTickLengthLongPixels = m_dTickLengthPixels * 2;

            // One tick per whole dB: 20 to -30 gives 50 intervals and 51 ticks, 3.4 pixels apart
            // on a 170-pixel meter; the fractional part of a non-integer range is dropped.
            m_iTickCount = (int)(m_fMax - m_fMin);
            double pixelsPerDecibal = m_dMeterHeightPixels / m_iTickCount;
            double y;
            int i;
            Line l;
            TextBlock tb;

            for (int count = 0; count < (m_iTickCount + 1); count++)
            {
                // Counting starts at the top: count 0 is Max at row 0, and count 50 is -30 at row
                // 170.
                y = (count) * pixelsPerDecibal;
                i = (int)(m_fMax - count);
                l = getTickLine(i, y);
                tb = getTickLabel(i, y);

                if (l != null)
                {
                    canvasScale.Children.Add(l);
                }
                if (tb != null)
                {
                    canvasScale.Children.Add(tb);
                }
            }
        }
        private Line getTickLine(int i, double y)
        {
            Line line = null;

            line = new Line();
            line.Stroke = Brushes.Black;
            line.StrokeThickness = m_dTickThickPixles;

            line.X1 = 0;
            line.Y1 = y;
            line.Y2 = y;

            // Multiples of 5 dB get the long 4-pixel tick; this includes negatives such as -25,
            // whose remainder is 0.
            if (i % 5 == 0)
            {
                line.X2 = m_dTickLengthLongPixels;
            }
            else
            {
                line.X2 = m_dTickLengthPixels;
            }

            line.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            line.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            return line;
        }
        private TextBlock getTickLabel(int i, double y)
        {
            TextBlock tb = null;

            if (i % 5 == 0)
            {
                tb = new TextBlock();
                tb.Text = Convert.ToString(i);
                tb.FontSize = m_dTickFontSize;
                // The label starts to the right of the long tick plus the margin, and is raised by
                // half the font size, 4 pixels, to sit roughly centred on the tick row.
                tb.Margin = new Thickness(m_dTickLengthLongPixels + m_dTickMeterMarginPixels, y - (m_dTickFontSize / 2.0), 0, 0);
            }
            return tb;
        }

        private void fillMeterInDecay()
        {
            switch (m_ettTimer)
            {
                case eTimerTest.SystemThreading:
                case eTimerTest.SystemTimers:

                    // Pool-thread ticks must reach the shapes through the Dispatcher; Invoke
                    // blocks the timer thread until the redraw finishes.
                    if (Dispatcher.CheckAccess())
                        fillMeter();
                    else
                        Dispatcher.Invoke(new Action(() => fillMeter()));

                    break;

                case eTimerTest.WindowsDispatcher:
                    fillMeter();
                    break;
            }
        }
        private void fillMeter()
        {
            // Reads only fields that decay set; when disabled, the offline gradient covers the
            // whole meter instead.
            if (IsEnabled)
            {
                m_rectBack.Fill = m_brBack;

                if (m_bClipping)
                {
                    canvasLED.Background = new SolidColorBrush(m_cLEDOn);
                }
                else
                {
                    canvasLED.Background = m_brLEDOff;
                }

                // The cover height is clamped to the range 0..meter height.
                if (m_dCurFillLevelPixels < 0)
                {
                    m_rectBack.Height = 0;
                }
                else if (m_dCurFillLevelPixels > m_dMeterHeightPixels)
                {
                    m_rectBack.Height = m_dMeterHeightPixels;
                }
                else
                {
                    m_rectBack.Height = m_dCurFillLevelPixels;
                }

                // A peak at or below Min sits on the bottom row and is hidden. Otherwise the
                // 2-pixel mark goes at the peak row, or at the cover's edge when the peak row is
                // not above it, so the mark never sinks into the lit gradient.
                if (m_dPeakLevelPixels >= m_dMeterHeightPixels)
                {
                    m_rectPeak.Height = 0;
                }
                else
                {
                    if (m_dPeakLevelPixels >= m_dCurFillLevelPixels)
                    {
                        m_rectPeak.Margin = new Thickness(0, m_dCurFillLevelPixels, 0, 0);
                    }
                    else
                    {
                        m_rectPeak.Margin = new Thickness(0, m_dPeakLevelPixels, 0, 0);
                    }

                    m_rectPeak.Height = 2;
                }

                // The readout refreshes at most every 0.25 s and shows the peak rather than the
                // current level, to one decimal, so -12.34 shows as -12.3.
                if (m_dtLastTextUpdate.Ticks + m_lTextUpdateRateTicks < DateTime.Now.Ticks)
                {
                    tbValue.Text = m_fPeak.ToString("f1");
                    m_dtLastTextUpdate = DateTime.Now;
                }

            }
            else
            {
                m_rectBack.Fill = m_gbrOffline;
                m_rectBack.Height = m_dMeterHeightPixels;
            }


        }

        private double convertDBToPixel(float fVal)
        {
            // A linear map with row 0 at Max: with 20..-30 over 170 pixels, 0 dB gives 170 -
            // 170*30/50 = 68; results are clamped to 0..height.
            double pixel = m_dMeterHeightPixels - m_dMeterHeightPixels * (fVal - m_fMin) / (m_fMax - m_fMin);

            if (pixel < 0)
                pixel = 0;
            else if (pixel > m_dMeterHeightPixels)
                pixel = m_dMeterHeightPixels;

            return pixel;
        }
        private float convertPixelToDB(double dPixel)
        {
            // The inverse of convertDBToPixel: row 68 gives 50*(170-68)/170 - 30 = 0 dB, and the
            // result is clamped to Min..Max.
            float fbDb = (float)((m_fMax - m_fMin) * (m_dMeterHeightPixels - dPixel) / m_dMeterHeightPixels + m_fMin);

            if (fbDb > m_fMax)
                fbDb = m_fMax;
            else if (fbDb < m_fMin)
                fbDb = m_fMin;

            return fbDb;
        }

        private void decay(object o)
        {
            // A call that arrives while another thread is still inside decay is skipped.
            if (!System.Threading.Monitor.TryEnter(m_oDecayLock))
                return;

            DateTime dtNow = DateTime.Now;
            // The previous value and peak are kept so the redraw condition below still fires on
            // the tick when a level drops below Min.
            m_fOldVal = m_fVal;
            m_fOldPeak = m_fPeak;

            // Runs only if a full period, at 10,000 ticks per ms, has passed since the last run,
            // so early or overlapping callbacks are skipped.
            if (m_dtLastDecayTimerCall.Ticks + (10000 * m_iDecayTimerPeriodMs) < dtNow.Ticks)
            {
                try
                {
                    // The bar moves first, the peak is then compared with the new bar value, and
                    // clip timing comes last; the pixel rows are derived after all three.
                    decayMeterBar();
                    decayPeakBar();
                    decayClipBar();

                    m_dCurFillLevelPixels = convertDBToPixel(m_fVal);
                    m_dPeakLevelPixels = convertDBToPixel(m_fPeak);

                    // Skips the redraw while the current and previous value and peak all sit below
                    // Min.
                    if (m_fVal >= m_fMin || m_fPeak >= m_fMin || m_fOldVal >= m_fMin || m_fOldPeak >= m_fMin)
                        fillMeterInDecay();

                }
                catch (Exception) { }

                // Set even when a step threw, since exceptions above are discarded, so the next
                // attempt still waits a full period from the start of this run.
                m_dtLastDecayTimerCall = dtNow;
            }

            System.Threading.Monitor.Exit(m_oDecayLock);
        }

        private void decayMeterBar()
        {
            if (m_bAllowDecay)
            {
                // If Level was not written for 1.5 s (15,000,000 ticks), the target drops to -200,
                // so the bar falls to Min.
                if (m_dtLastUpdate.Ticks + 15000000 < DateTime.Now.Ticks)
                    m_fProposedVal = -200; //Reset meter if no updates are received.

                // Eases toward the target: a rise covers 87.5% of the gap per tick and a fall 35%.
                // From -30 toward 0 dB the bar reaches -3.75; from 0 toward -30 it reaches -10.5.
                float fDecayAmount = m_fProposedVal - m_fVal;

                if (fDecayAmount <= 0)
                {
                    m_fVal = (float)(m_fVal + (fDecayAmount * .35));
                }
                else
                {
                    m_fVal = (float)(m_fVal + (fDecayAmount * .875));
                }

                if (m_fVal < m_fMin)
                    m_fVal = m_fMin;

                if (m_fVal > m_fMax)
                    m_fVal = m_fMax;
            }
            else
            {
                m_fVal = m_fProposedVal;
            }
        }

        private void decayPeakBar()
        {
            // A value at or above the peak raises it and restarts the one-second hold. After the
            // hold, the peak drops 4 dB per tick until it meets the bar; the hold time is not
            // reset while falling, so the drop repeats every tick.
            if (m_dtLastPeakUpdate.Ticks + m_lPeakLevelHoldTicks < DateTime.Now.Ticks || m_fVal >= m_fPeak)
            {
                if (m_fVal >= m_fPeak)
                {
                    m_fPeak = m_fVal;
                    m_dtLastPeakUpdate = DateTime.Now;
                }
                else
                {
                    if (m_fPeak - 4 > m_fVal)
                    {
                        m_fPeak = m_fPeak - 4;
                    }
                    else
                    {
                        m_fPeak = m_fVal;
                    }
                }
            }
        }

        private void decayClipBar()
        {
            // Only Timed clipping expires, m_lClipLevelHoldTicks after the latch; Hold stays lit,
            // and the next Level at the threshold can latch it again.
            if (m_ecsClipStyle == eClipStyle.Timed && m_bClipping)
            {
                if (m_dtLastClipUpdate.Ticks + m_lClipLevelHoldTicks < DateTime.Now.Ticks)
                {
                    m_bClipping = false;
                    m_dtLastClipUpdate = DateTime.Now;
                }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds the layout and scale on every resize, from the Width and Height properties.
            initSize();
        }
    }
}
