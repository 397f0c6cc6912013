/*
 * Builds a range control whose main Value is held between two soft-limit sliders, a lower and an
 * upper one, together with a track slider and a numeric up-down box. OnApplyTemplate looks up the
 * named template parts, and each part property's setter moves this control's event handlers from
 * the old part to the new one. The SelectionStart and SelectionEnd callbacks keep the upper soft
 * slider at or above the lower one and drag Value along. OnValueChanged and the preview mouse
 * overrides undo or clamp any Value that leaves the soft-slider range. The flags
 * isChangeFromSelectionStart, isChangeFromSelectionEnd and updateFromMe are raised around these
 * internal writes so the matching callbacks ignore them, while the focus, mouse, key and wheel
 * handlers swap thumb images, route Tab and step the last focused slider.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Reflection;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// Names the template parts this control expects; OnApplyTemplate fetches them by these names,
    /// and a missing part or one of another type simply leaves the matching property null.
    /// </summary>
    [TemplatePart(Name = "PART_LowerSlider", Type = typeof(SoftSlider))]
    [TemplatePart(Name = "PART_UpperSlider", Type = typeof(SoftSlider))]
    [TemplatePart(Name = "PART_TrackSlider", Type = typeof(TrackSlider))]
    [TemplatePart(Name = "PART_UpDown", Type = typeof(DoubleUpDown))]
    [TemplatePart(Name = TrackName, Type = typeof(Track))]
    public class DoubleRangeSlider : DoubleGainSlider
    {
        #region Instance Variables

        /// <summary>
        /// True only while the SelectionEnd callback writes UpperSlider.Value; the SelectionStart
        /// callback returns at once while it is set, so the two callbacks do not answer each other.
        /// </summary>
        private bool isChangeFromSelectionEnd;
        /// <summary>
        /// Mirror of isChangeFromSelectionEnd: raised while the SelectionStart callback writes
        /// LowerSlider.Value, and checked by the SelectionEnd callback.
        /// </summary>
        private bool isChangeFromSelectionStart;
        /// <summary>
        /// Set by a left press on the fader thumb and cleared on release; Slider_GotFocus checks it
        /// so that focus gained by the press does not replace the mouse-down image with the focused
        /// one.
        /// </summary>
        private bool IsLeftMouseButtonDown;

        #endregion

        /// <summary>
        /// The track or soft slider that most recently got focus; OnMouseWheel steps this slider.
        /// The LostFocus handlers do not clear it, so it keeps the last slider until another one is
        /// focused.
        /// </summary>
        private System.Windows.Controls.Slider FocusedSlider { get; set; }

        #region Template Parts parsing

        /// <summary>
        /// Part names passed to GetTemplateChild; TrackName is also used in the TemplatePart
        /// attribute above.
        /// </summary>
        internal const string TrackSlider = "PART_TrackSlider";
        internal const string UpDown = "PART_UpDown";
        internal const string TrackName = "PART_Track";

        /// <summary>
        /// Set by the Initialized and Loaded handlers in the constructor; OnValueChanged ignores
        /// every change until at least one of the two flags is true.
        /// </summary>
        private bool isLoaded;
        private bool isInitialized;

        /// <summary>
        /// True while this class sets Value itself; OnValueChanged then stops after the base call,
        /// so its range check does not revert or re-clamp these writes.
        /// </summary>
        private bool updateFromMe;

        private TrackSlider _Slider;
        /// <summary>
        /// The setter detaches every handler from the previous track slider before attaching them
        /// to the new one, so applying the template again does not leave the old part wired or
        /// double the handlers on the new one.
        /// </summary>
        protected TrackSlider Slider
        {
            get { return _Slider; }
            set
            {
                if (_Slider != null)
                {
                    _Slider.ThumbInitialized -= new EventHandler(Slider_ThumbInitialized);
                    _Slider.PreviewMouseWheel -= new MouseWheelEventHandler(Slider_PreviewMouseWheel);
                    _Slider.PreviewKeyDown -= new KeyEventHandler(Slider_PreviewKeyDown);
                    _Slider.Loaded -= new RoutedEventHandler(Slider_Loaded);
                    _Slider.GotFocus -= new RoutedEventHandler(Slider_GotFocus);
                    _Slider.LostFocus -= new RoutedEventHandler(Slider_LostFocus);
                }
                _Slider = value;
                if (_Slider != null)
                {
                    _Slider.ThumbInitialized += new EventHandler(Slider_ThumbInitialized);
                    _Slider.PreviewMouseWheel += new MouseWheelEventHandler(Slider_PreviewMouseWheel);
                    _Slider.PreviewKeyDown += new KeyEventHandler(Slider_PreviewKeyDown);
                    _Slider.Loaded += new RoutedEventHandler(Slider_Loaded);
                    _Slider.GotFocus += new RoutedEventHandler(Slider_GotFocus);
                    _Slider.LostFocus += new RoutedEventHandler(Slider_LostFocus);
                }
            }
        }

        private SoftSlider _UpperSlider;
        /// <summary>
        /// Both soft sliders share the same three handlers; the handlers tell them apart by
        /// comparing the sender with LowerSlider.
        /// </summary>
        internal SoftSlider UpperSlider
        {
            get { return _UpperSlider; }
            set
            {
                if (_UpperSlider != null)
                {
                    _UpperSlider.ThumbInitialized -= new EventHandler(OnSoftSliderThumbInitialized);
                    _UpperSlider.GotFocus -= new RoutedEventHandler(OnSoftSliderGotFocus);
                    _UpperSlider.LostFocus -= new RoutedEventHandler(OnSoftSliderLostFocus);
                }
                _UpperSlider = value;
                if (_UpperSlider != null)
                {
                    _UpperSlider.ThumbInitialized += new EventHandler(OnSoftSliderThumbInitialized);
                    _UpperSlider.GotFocus += new RoutedEventHandler(OnSoftSliderGotFocus);
                    _UpperSlider.LostFocus += new RoutedEventHandler(OnSoftSliderLostFocus);
                }
            }
        }

        private SoftSlider _LowerSlider;
        internal SoftSlider LowerSlider
        {
            get { return _LowerSlider; }
            set
            {
                if (_LowerSlider != null)
                {
                    _LowerSlider.ThumbInitialized -= new EventHandler(OnSoftSliderThumbInitialized);
                    _LowerSlider.GotFocus -= new RoutedEventHandler(OnSoftSliderGotFocus);
                    _LowerSlider.LostFocus -= new RoutedEventHandler(OnSoftSliderLostFocus);
                }
                _LowerSlider = value;
                if (_LowerSlider != null)
                {
                    _LowerSlider.ThumbInitialized += new EventHandler(OnSoftSliderThumbInitialized);
                    _LowerSlider.GotFocus += new RoutedEventHandler(OnSoftSliderGotFocus);
                    _LowerSlider.LostFocus += new RoutedEventHandler(OnSoftSliderLostFocus);
                }
            }
        }

        private DoubleUpDown _DblUpDown;
        /// <summary>
        /// Same detach-then-attach pattern as Slider, for the spinner and key handlers of the
        /// up-down box.
        /// </summary>
        protected DoubleUpDown DblUpDown
        {
            get { return _DblUpDown; }
            set
            {
                if (_DblUpDown != null)
                {
                    _DblUpDown.SpinnerSelected -= new RoutedEventHandler(DblUpDown_SpinnerSelected);
                    _DblUpDown.PreviewKeyDown -= new KeyEventHandler(DblUpDown_PreviewKeyDown);
                }
                _DblUpDown = value;
                if (_DblUpDown != null)
                {
                    _DblUpDown.SpinnerSelected += new RoutedEventHandler(DblUpDown_SpinnerSelected);
                    _DblUpDown.PreviewKeyDown += new KeyEventHandler(DblUpDown_PreviewKeyDown);
                }
            }
        }

        #endregion

        /// <summary>
        /// Forces a synchronous layout pass and then marks arrange, measure and rendering as
        /// invalid, so the next layout pass redoes all three.
        /// </summary>
        private void RefreshLayout()
        {
            this.UpdateLayout();
            this.InvalidateArrange();
            this.InvalidateMeasure();
            this.InvalidateVisual();
        }

        #region Dependency Properties

        #region SelectionEnd

        /// <summary>
        /// Upper end of the selection; setting it runs OnSelectionEndPropertyChanged, which adjusts
        /// UpperSlider and Value.
        /// </summary>
        public double SelectionEnd
        {
            get { return (double)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }

        public static readonly DependencyProperty SelectionEndProperty =
            DependencyProperty.Register("SelectionEnd", typeof(double), typeof(DoubleRangeSlider),
            new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnSelectionEndPropertyChanged)));

        /// <summary>
        /// Reorders the soft sliders if needed and moves Value toward the new end. The whole body
        /// runs inside a try whose catch swallows any exception, so a failure leaves the values as
        /// they were at that point.
        /// </summary>
        private static void OnSelectionEndPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            DoubleRangeSlider slider = d as DoubleRangeSlider;
            double from = (double)args.NewValue;

            // If we're here, it must be totally cool to change SelectEnd value.

            if (slider.isChangeFromSelectionStart)
            {
                // Returns when this change was caused by the SelectionStart callback writing
                // LowerSlider, so that path is not processed twice.
                return;
            }
            try
            {
                if ((slider.LowerSlider != null) && (slider.UpperSlider != null))
                {
                    // Takes the larger of the two soft slider values, rounded to two decimals;
                    // with LowerSlider at 6 and UpperSlider at 4 this yields 6, so UpperSlider is
                    // lifted to the lower one's value.
                    var jumpToVal = Math.Round(Math.Max(slider.UpperSlider.Value, slider.LowerSlider.Value), 2);
                    // The write is skipped when UpperSlider already holds the larger value, and
                    // also whenever that larger value rounds to exactly 0.
                    if (jumpToVal != slider.UpperSlider.Value && jumpToVal != 0)
                    {
                        // If I'm here, I know I have to notify all who care.
                        slider.isChangeFromSelectionEnd = true;
                        // The flag is raised only around this single write, so any SelectionStart
                        // callback it triggers returns at once and does not change LowerSlider
                        // back.
                        slider.UpperSlider.Value = jumpToVal;
                        slider.isChangeFromSelectionEnd = false;
                    }

                    // When both soft sliders agree to two decimals, the range has collapsed and
                    // Value is pinned to it instead of following the new end.
                    if (Math.Round(slider.LowerSlider.Value, 2) == Math.Round(slider.UpperSlider.Value, 2))
                    {
                        // Figure out in which direction I am being changed
                        // and make sure I get clamped to whatever I was not pushed away from.
                        slider.updateFromMe = true;
                        // Example: both soft sliders at 4, from 4, TickFrequency 0.5 gives
                        // Max(4.5, 4) = 4.5, then Min(4.5, 4) = 4, so Value becomes 4. Because the
                        // two limits agree here, the result always lands between them whatever
                        // from and TickFrequency are.
                        slider.Value = Math.Min(Math.Max(Math.Round(from + slider.TickFrequency, 2), slider.LowerSlider.Value), slider.UpperSlider.Value);
                        slider.updateFromMe = false;
                        return;
                    }
                }
                // Example: Value 3 and a new end of 5 give 3 <= 5, so Value is set to 5; a Value
                // of 7 with the end at 5 is left alone. OnValueChanged may still revert the new
                // Value if it lies outside the soft sliders.
                if (Math.Round(slider.Value, 2) <= Math.Round(from, 2))
                {
                    slider.Value = Math.Round(from, 2);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region SelectionStart

        /// <summary>
        /// Lower end of the selection; setting it runs OnSelectionStartPropertyChanged, which
        /// adjusts LowerSlider and Value.
        /// </summary>
        public double SelectionStart
        {
            get { return (double)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register("SelectionStart", typeof(double), typeof(DoubleRangeSlider),
            new UIPropertyMetadata((double)0, new PropertyChangedCallback(OnSelectionStartPropertyChanged)));

        /// <summary>
        /// Mirror of OnSelectionEndPropertyChanged for the lower end: it uses the smaller soft
        /// slider value, subtracts TickFrequency, and only pulls Value down. Exceptions are
        /// swallowed in the same way.
        /// </summary>
        private static void OnSelectionStartPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            DoubleRangeSlider slider = d as DoubleRangeSlider;
            double from = (double)args.NewValue;

            // If we're here, it must be totally cool to change SelectionStart value.

            if (slider.isChangeFromSelectionEnd)
            {
                return;
            }

            try
            {
                if ((slider.LowerSlider != null) && (slider.UpperSlider != null))
                {
                    // Example: LowerSlider 6 and UpperSlider 4 give 4, so LowerSlider is dropped
                    // to the upper one's value; a result that rounds to 0 is never written.
                    var jumpToVal = Math.Round(Math.Min(slider.UpperSlider.Value, slider.LowerSlider.Value), 2);
                    if (jumpToVal != slider.LowerSlider.Value && jumpToVal != 0)
                    {
                        // If I'm here, I know I have to notify all who care.
                        slider.isChangeFromSelectionStart = true;
                        slider.LowerSlider.Value = jumpToVal;
                        slider.isChangeFromSelectionStart = false;
                    }

                    if (Math.Round(slider.LowerSlider.Value, 2) == Math.Round(slider.UpperSlider.Value, 2))
                    {
                        // Figure out in which direction I am being changed
                        // and make sure I get clamped to whatever I was not pushed away from.
                        slider.updateFromMe = true;
                        // Example: both soft sliders at 4, from 4, TickFrequency 0.5 gives
                        // Max(3.5, 4) = 4, then Min(4, 4) = 4, so Value is pinned to the collapsed
                        // range.
                        slider.Value = Math.Min(Math.Max(Math.Round(from - slider.TickFrequency, 2), slider.LowerSlider.Value), slider.UpperSlider.Value);
                        slider.updateFromMe = false;
                        return;
                    }
                }
                // Example: Value 6 and a new start of 2 give 6 >= 2, so Value is set to 2; a Value
                // of 1 with the start at 2 is left alone.
                if (Math.Round(slider.Value, 2) >= Math.Round(from, 2))
                {
                    slider.Value = Math.Round(from, 2);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region IsSelectionStartEnabled

        /// <summary>
        /// Defaults to true and binds two-way by default; its change callback does nothing.
        /// </summary>
        public bool IsSelectionStartEnabled
        {
            get { return (bool)GetValue(IsSelectionStartEnabledProperty); }
            set { SetValue(IsSelectionStartEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsSelectionStartEnabledProperty =
            DependencyProperty.Register("IsSelectionStartEnabled", typeof(bool), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsSelectionStartEnabledPropertyChanged));

        private static void OnIsSelectionStartEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion

        #region IsSelectionEndEnabled

        /// <summary>
        /// Defaults to true and binds two-way by default, like IsSelectionStartEnabled.
        /// </summary>
        public bool IsSelectionEndEnabled
        {
            get { return (bool)GetValue(IsSelectionEndEnabledProperty); }
            set { SetValue(IsSelectionEndEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsSelectionEndEnabledProperty =
            DependencyProperty.Register("IsSelectionEndEnabled", typeof(bool), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsSelectionEndEnabledPropertyChanged));

        private static void OnIsSelectionEndEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion

        #region SoftLimitAutoToolTipPrecision

        /// <summary>Gets or sets the precision of the value for the slider's <see cref="T:System.Windows.Controls.Primitives.Thumb" /> automatic tooltip.</summary>
        /// <returns>The precision of the value that is to be shown in the slider's thumb automatic tooltip</returns>
        /// <filterpriority>1</filterpriority>
        public int SoftLimitAutoToolTipPrecision
        {
            get
            {
                return (int)GetValue(SoftLimitAutoToolTipPrecisionProperty);
            }
            set
            {
                SetValue(SoftLimitAutoToolTipPrecisionProperty, value);
            }
        }
        /// <summary>Identifies the <see cref="SoftLimitAutoToolTipPrecision"/> dependency property.</summary>
        /// <returns>The identifier for the <see cref="SoftLimitAutoToolTipPrecision"/> dependency property.</returns>
        public static readonly DependencyProperty SoftLimitAutoToolTipPrecisionProperty =
            DependencyProperty.Register("SoftLimitAutoToolTipPrecision", typeof(int), typeof(DoubleRangeSlider),
            new UIPropertyMetadata(0));
        #endregion
        
        #region SoftLimitAutoToolTipPlacement
        /// <summary>Gets or sets the placement of the slider's automatic tooltip on the <see cref="T:System.Windows.Controls.Primitives.Thumb" />.</summary>
        /// <returns>One of the <see cref="T:System.Windows.Controls.Primitives.AutoToolTipPlacement" /> values.</returns>
        /// <filterpriority>1</filterpriority>
        public AutoToolTipPlacement SoftLimitAutoToolTipPlacement
        {
            get
            {
                return (AutoToolTipPlacement)GetValue(SoftLimitAutoToolTipPlacementProperty);
            }
            set
            {
                SetValue(SoftLimitAutoToolTipPlacementProperty, value);
            }
        }
        /// <summary>Identifies the <see cref="SoftLimitAutoToolTipPlacement"/> dependency property.</summary>
        /// <returns>The identifier for the <see cref="SoftLimitAutoToolTipPlacement"/> dependency property.</returns>
        public static readonly DependencyProperty SoftLimitAutoToolTipPlacementProperty =
            DependencyProperty.Register("SoftLimitAutoToolTipPlacement", typeof(AutoToolTipPlacement), typeof(DoubleRangeSlider),
            new UIPropertyMetadata(AutoToolTipPlacement.None));
        #endregion

        #region NoThumbImageUsed
        /// <summary>
        /// Do not use if value is false OR null
        /// </summary>
        public bool NoThumbImageUsed
        {
            get { return (bool)GetValue(NoThumbImageUsedProperty); }
            set { SetValue(NoThumbImageUsedProperty, value); }
        }

        public static readonly DependencyProperty NoThumbImageUsedProperty =
            DependencyProperty.Register("NoThumbImageUsed", typeof(bool), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region HideStepperControl

        /// <summary>
        /// Defaults to false and binds two-way by default.
        /// </summary>
        public bool HideStepperControl
        {
            get { return (bool)GetValue(HideStepperControlProperty); }
            set { SetValue(HideStepperControlProperty, value); }
        }

        public static readonly DependencyProperty HideStepperControlProperty =
          DependencyProperty.Register("HideStepperControl", typeof(bool), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion

       
        #region TrackSliderThumbStyle

        /// <summary>
        /// Style that is copied onto the track slider's TrackSliderThumbStyle, both when it changes
        /// and when the template is applied.
        /// </summary>
        public Style TrackSliderThumbStyle
        {
            get { return (Style)GetValue(TrackSliderThumbStyleProperty); }
            set { SetValue(TrackSliderThumbStyleProperty, value); }
        }

        public static readonly DependencyProperty TrackSliderThumbStyleProperty =
            DependencyProperty.Register("TrackSliderThumbStyle", typeof(Style), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata((Style)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnTrackSliderThumbStyleChanged)));

        /// <summary>
        /// Ignores objects that are not a DoubleRangeSlider; otherwise pushes the new style to the
        /// track slider.
        /// </summary>
        private static void OnTrackSliderThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleRangeSlider ds = d as DoubleRangeSlider;
            if (ds != null)
                ds.UpdateTrackSliderThumbStyle();

        }

        /// <summary>
        /// Copies only when both the part and the style exist, so setting the property to null
        /// leaves the last style on the track slider. A style set before the template exists is
        /// applied later from OnApplyTemplate.
        /// </summary>
        private void UpdateTrackSliderThumbStyle()
        {
            if (Slider != null && TrackSliderThumbStyle != null)
            {
                Slider.TrackSliderThumbStyle = TrackSliderThumbStyle;
            }
        }
        #endregion

        #region TrackSliderDecreaseRepeatBtnStyle

        /// <summary>
        /// Forwarded to the track slider in the same way as TrackSliderThumbStyle.
        /// </summary>
        public Style TrackSliderDecreaseRepeatBtnStyle
        {
            get { return (Style)GetValue(TrackSliderDecreaseRepeatBtnStyleProperty); }
            set { SetValue(TrackSliderDecreaseRepeatBtnStyleProperty, value); }
        }

        public static readonly DependencyProperty TrackSliderDecreaseRepeatBtnStyleProperty =
            DependencyProperty.Register("TrackSliderDecreaseRepeatBtnStyle", typeof(Style), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata((Style)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnTrackSliderDecreaseRepeatBtnStyleChanged)));

        private static void OnTrackSliderDecreaseRepeatBtnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleRangeSlider ds = d as DoubleRangeSlider;
            if (ds != null)
                ds.UpdateSliderDecreaseRepeatBtnStyle();

        }

        /// <summary>
        /// Same rule as UpdateTrackSliderThumbStyle: a null style or a missing track slider means
        /// no copy.
        /// </summary>
        private void UpdateSliderDecreaseRepeatBtnStyle()
        {
            if (Slider != null && TrackSliderDecreaseRepeatBtnStyle != null)
            {
                Slider.TrackSliderDecreaseRepeatBtnStyle = TrackSliderDecreaseRepeatBtnStyle;
            }
        }
        #endregion

        #region TrackSliderIncreaseRepeatBtnStyle

        /// <summary>
        /// Forwarded to the track slider in the same way as TrackSliderThumbStyle.
        /// </summary>
        public Style TrackSliderIncreaseRepeatBtnStyle
        {
            get { return (Style)GetValue(TrackSliderIncreaseRepeatBtnStyleProperty); }
            set { SetValue(TrackSliderIncreaseRepeatBtnStyleProperty, value); }
        }

        public static readonly DependencyProperty TrackSliderIncreaseRepeatBtnStyleProperty =
            DependencyProperty.Register("TrackSliderIncreaseRepeatBtnStyle", typeof(Style), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata((Style)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnTrackSliderIncreaseRepeatBtnStylePropertyChanged)));

        private static void OnTrackSliderIncreaseRepeatBtnStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleRangeSlider ds = d as DoubleRangeSlider;
            if (ds != null)
                ds.UpdateSliderIncreaseRepeatBtnStyle();

        }

        /// <summary>
        /// Same rule as UpdateTrackSliderThumbStyle: a null style or a missing track slider means
        /// no copy.
        /// </summary>
        private void UpdateSliderIncreaseRepeatBtnStyle()
        {
            if (Slider != null && TrackSliderIncreaseRepeatBtnStyle != null)
            {
                Slider.TrackSliderIncreaseRepeatBtnStyle = TrackSliderIncreaseRepeatBtnStyle;
            }
        }
        #endregion


        #region SoftSliderSliderThumbStyle
        /// <summary>
        /// A single style applied to both soft sliders.
        /// </summary>
        public Style SoftSliderSliderThumbStyle
        {
            get { return (Style)GetValue(SoftSliderSliderThumbStyleProperty); }
            set { SetValue(SoftSliderSliderThumbStyleProperty, value); }
        }

        public static readonly DependencyProperty SoftSliderSliderThumbStyleProperty =
            DependencyProperty.Register("SoftSliderSliderThumbStyle", typeof(Style), typeof(DoubleRangeSlider),
            new FrameworkPropertyMetadata((Style)null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSoftSliderSliderThumbStyleChanged)));

        private static void OnSoftSliderSliderThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleRangeSlider ds = d as DoubleRangeSlider;
            if (ds != null)
                ds.UpdateSoftSliderThumbStyle();

        }

        /// <summary>
        /// Copies only when both soft sliders and the style are present, so if either part is
        /// missing neither slider gets the style.
        /// </summary>
        private void UpdateSoftSliderThumbStyle()
        {
            if (UpperSlider != null && LowerSlider != null && SoftSliderSliderThumbStyle != null)
            {
                UpperSlider.SoftSliderSliderThumbStyle = SoftSliderSliderThumbStyle;
                LowerSlider.SoftSliderSliderThumbStyle = SoftSliderSliderThumbStyle;
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Points DefaultStyleKey at this type so the theme style keyed by DoubleRangeSlider is
        /// used instead of the base class's.
        /// </summary>
        static DoubleRangeSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleRangeSlider), new FrameworkPropertyMetadata(typeof(DoubleRangeSlider)));
        }

        /// <summary>
        /// Hooks Initialized and Loaded to set the flags that let OnValueChanged start doing its
        /// work.
        /// </summary>
        public DoubleRangeSlider()
        {
            this.Initialized += new EventHandler((s, e) =>
            {
                isInitialized = true;
            });
            this.Loaded += new RoutedEventHandler((s, e) =>
            {
                isLoaded = true;
            });
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Fetches the parts after the base template work and assigns them through the properties,
        /// so handlers are rewired each time the template changes. Any exception is swallowed,
        /// leaving whatever parts were assigned up to that point.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                Slider = GetTemplateChild(TrackSlider) as TrackSlider;
                DblUpDown = GetTemplateChild(DoubleRangeSlider.UpDown) as DoubleUpDown;
                UpperSlider = GetTemplateChild("PART_UpperSlider") as SoftSlider;
                LowerSlider = GetTemplateChild("PART_LowerSlider") as SoftSlider;
                // Runs after all four parts are assigned, because the style update methods need
                // the parts to exist and would skip a style whose target was not found yet.
                UpdateSliderStyle();
            }
            catch { }
        }

        private void UpdateSliderStyle()
        {
            UpdateTrackSliderThumbStyle();
            UpdateSliderDecreaseRepeatBtnStyle();
            UpdateSliderIncreaseRepeatBtnStyle();
            UpdateSoftSliderThumbStyle();
        }

        /// <summary>
        /// Shift+Tab in the up-down box focuses LowerSlider and Tab leaves the control. Together
        /// with Slider_PreviewKeyDown, this puts the track slider before UpperSlider and
        /// LowerSlider before the up-down box in Tab order. Other keys pass through unhandled.
        /// </summary>
        void DblUpDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly) return;

            if (e.Key == Key.Tab)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    LowerSlider.Focus();
                }
                else
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

                e.Handled = true;
                return;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// Re-raises the up-down box's spinner selection as this control's SpinnerSelected event,
        /// so listeners on the range slider are told of it.
        /// </summary>
        void DblUpDown_SpinnerSelected(object sender, RoutedEventArgs e)
        {
            this.OnSpinnerSelected(new RoutedEventArgs(DoubleGainSlider.SpinnerSelectedEvent));
        }

        /// <summary>
        /// Restores the unfocused image: BottomRight for LowerSlider and TopRight for any other
        /// soft slider. Nothing changes when the thumb has no image element.
        /// </summary>
        private void OnSoftSliderLostFocus(object sender, RoutedEventArgs e)
        {
            SoftSlider ss = sender as SoftSlider;

            if (ss == null)
                return;

            if (ss.SoftThumb.ThumbImage != null)
            {
                if (ss == LowerSlider)
                {
                    ss.SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.BottomRight];
                }
                else
                {
                    ss.SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.TopRight];
                }
            }
        }

        /// <summary>
        /// Records the soft slider for wheel input, then shows its focused image (BottomRight for
        /// LowerSlider, TopRight otherwise).
        /// </summary>
        private void OnSoftSliderGotFocus(object sender, RoutedEventArgs e)
        {
            SoftSlider ss = sender as SoftSlider;

            if (ss == null)
                return;

            FocusedSlider = ss;

            if (ss.SoftThumb.ThumbImage != null)
            {
                if (ss == LowerSlider)
                {
                    ss.SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.BottomRight];
                }
                else
                {
                    ss.SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.TopRight];
                }
            }
        }

        /// <summary>
        /// Makes a press on a soft thumb raise this control's ThumbSelected event, and marks the
        /// slider as imageless when its thumb has no image source.
        /// </summary>
        private void OnSoftSliderThumbInitialized(object sender, EventArgs e)
        {
            SoftSlider ss = sender as SoftSlider;

            if (ss == null)
                return;

            if (ss.SoftThumb != null)
            {
                ss.SoftThumb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler((ss2, ee2) =>
                {
                    this.OnThumbSelected(new RoutedEventArgs(DoubleGainSlider.ThumbSelectedEvent));
                });
            }

            // A null ThumbImageSource sets the soft slider's own NoThumbImageUsed to true.
            if (ss.SoftThumb.ThumbImageSource == null)
            {
                ss.NoThumbImageUsed = true;
            }
        }

        /// <summary>
        /// Returns the main thumb to its default image unless the track slider uses no thumb image.
        /// </summary>
        private void Slider_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!Slider.NoThumbImageUsed)
                Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
        }

        /// <summary>
        /// The track slider becomes the wheel target even during a mouse press; only the image swap
        /// is skipped while the button is down.
        /// </summary>
        private void Slider_GotFocus(object sender, RoutedEventArgs e)
        {
            FocusedSlider = Slider;

            if (IsLeftMouseButtonDown)
                return;

            if (!Slider.NoThumbImageUsed)
                Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
        }

        /// <summary>
        /// Shift+Tab on the track slider moves focus to the previous element outside it, and Tab
        /// goes to UpperSlider. Marking the event handled stops the default Tab navigation from
        /// running as well.
        /// </summary>
        void Slider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly) return;

            if (e.Key == Key.Tab)
            {
                // Move focus.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    UpperSlider.Focus();
                }

                e.Handled = true;
                return;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// Sends wheel input on the track slider to this control's OnMouseWheel, which steps
        /// FocusedSlider. It is then marked handled so the bubbling wheel event does not step the
        /// slider a second time.
        /// </summary>
        void Slider_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.OnMouseWheel(e);
            e.Handled = true;
        }

        /// <summary>
        /// Makes a press on the main fader thumb raise this control's ThumbSelected event.
        /// </summary>
        private void Slider_ThumbInitialized(object sender, EventArgs e)
        {
            if (Slider.FaderThumb != null)
            {
                Slider.FaderThumb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler((ss2, ee2) =>
                {
                    this.OnThumbSelected(new RoutedEventArgs(DoubleGainSlider.ThumbSelectedEvent));
                });
            }
        }
        /// <summary>
        /// Wires the main thumb's hover and press images once the track slider has loaded. Each
        /// handler skips the swap when the track slider uses no thumb image.
        /// </summary>
        private void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            Slider.FaderThumb.MouseEnter += new MouseEventHandler((s1, a1) =>
            {
                if (!Slider.NoThumbImageUsed)
                    Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.MainThumb];
            });

            Slider.FaderThumb.MouseLeave += new MouseEventHandler((s1, a1) =>
            {
                if (!Slider.NoThumbImageUsed)
                {
                    // On leaving, the thumb shows the focused image if the track slider was the
                    // last slider focused, and the default image otherwise.
                    if (FocusedSlider == Slider)
                        Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
                    else
                        Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
                }
            });

            // Raises IsLeftMouseButtonDown before any focus change caused by the press, which is
            // why Slider_GotFocus can see it and keep the mouse-down image.
            Slider.FaderThumb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler((s1, a1) =>
            {
                IsLeftMouseButtonDown = true;

                if (!Slider.NoThumbImageUsed)
                    Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.MainThumb];
            });

            // Picks the focused or default image by the same rule as MouseLeave, then clears the
            // press flag.
            Slider.FaderThumb.PreviewMouseLeftButtonUp += new MouseButtonEventHandler((s1, a1) =>
            {
                if (!Slider.NoThumbImageUsed)
                {
                    if (FocusedSlider == Slider)
                        Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
                    else
                        Slider.FaderThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
                }

                IsLeftMouseButtonDown = false;
            });
        }

        #region Mouse Clicks
        /// <summary>
        /// While the left button is held over the track, keeps the dragged Value inside the soft
        /// sliders by snapping it to the nearer limit.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // This guard returns only when the track and both soft sliders are all missing.
            if (Slider.Track == null && LowerSlider == null && UpperSlider == null)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            Point pt = e.GetPosition(this.Slider.Track);
            if (VisualTreeHelper.HitTest(this.Slider.Track, pt) == null)
                return;

            // upperVal holds the LowerSlider value and lowerVal the UpperSlider value, so lowerVal
            // is the top of the allowed range and upperVal the bottom.
            double upperVal = Math.Round(LowerSlider.Value, 2);
            double lowerVal = Math.Round(UpperSlider.Value, 2);

            // Converts the pointer position on the track into a slider value.
            double mouseClickVal = this.Slider.Track.ValueFromPoint(pt);

            // Example: soft sliders at 2 and 8 with the pointer mapping to 9.5 set Value to 8 and
            // handle the event; mapping to 1 sets Value to 2. Mapping to 5 does nothing here, and
            // the move continues to the normal handling.
            if (lowerVal < mouseClickVal)
            {
                e.Handled = true; // this function does normal track darrag SO DO NOT EVER ALLOW TO GET THERE!!!
                this.Value = lowerVal;
                return;
            }
            else if (upperVal > mouseClickVal)
            {
                e.Handled = true;   // this function does normal track darrag SO DO NOT EVER ALLOW TO GET THERE!!!
                this.Value = upperVal;
                return;
            }
        }


        /// <summary>
        /// Applies the same snapping as OnPreviewMouseMove, but only to clicks on a Rectangle.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (Slider.Track == null && LowerSlider == null && UpperSlider == null)
                return;

            // The type test is exact, so only clicks whose original source is a Rectangle are
            // range-checked and every other click goes to the base handler. A Rectangle click
            // inside the range is neither handled nor passed to the base method.
            if (e.OriginalSource.GetType() == typeof(Rectangle))
            {
                Point pt = e.GetPosition(this.Slider.Track);
                if (VisualTreeHelper.HitTest(this.Slider.Track, pt) == null)
                    return;

                double upperVal = Math.Round(LowerSlider.Value, 2);
                double lowerVal = Math.Round(UpperSlider.Value, 2);

                double mouseClickVal = this.Slider.Track.ValueFromPoint(pt);

                if (lowerVal < mouseClickVal)
                {
                    e.Handled = true; // this function does normal track darrag SO DO NOT EVER ALLOW TO GET THERE!!!
                    this.Value = lowerVal;
                    return;
                }
                else if (upperVal > mouseClickVal)
                {
                    e.Handled = true;   // this function does normal track darrag SO DO NOT EVER ALLOW TO GET THERE!!!
                    this.Value = upperVal;
                    return;
                }
            }
            else
                base.OnPreviewMouseLeftButtonDown(e);
        }
        #endregion

        /// <summary>
        /// Rejects any new Value outside the soft sliders by restoring the old value.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            // Before both Initialized and Loaded have fired, even base.OnValueChanged is skipped.
            if ((!isLoaded) && (!isInitialized))
                return;

            base.OnValueChanged(oldValue, newValue);

            if (UpperSlider == null || LowerSlider == null)
                return;

            // Writes made by this class under updateFromMe, including the restore below, stop here
            // after the base call.
            if (updateFromMe)
                return;

            // As in the mouse handlers, upperVal is the LowerSlider value and lowerVal the
            // UpperSlider value.
            double upperVal = Math.Round(LowerSlider.Value, 2);
            double lowerVal = Math.Round(UpperSlider.Value, 2);

            newValue = Math.Round(newValue, 2);
            oldValue = Math.Round(oldValue, 2);

            // Example: soft sliders at 2 and 8, old 5, new 9.25 gives 9.25 > 8, so Value returns
            // to 5. base.OnValueChanged runs for the rejected value as well as for the restore.
            if (newValue > lowerVal)
            {
                updateFromMe = true;
                this.Value = Math.Round(oldValue, 2);
                updateFromMe = false;
                return;
            }
            else if (newValue < upperVal)
            {
                updateFromMe = true;
                this.Value = Math.Round(oldValue, 2);
                updateFromMe = false;
                return;
            }
        }

        /// <summary>
        /// Key handling for the control: read-only mode ignores all keys.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (IsReadOnly) return;

            // Keys reach base.OnPreviewKeyDown_Slider only when the original source is exactly a
            // TrackSlider and the source is this control type. Keys from the soft sliders or the
            // up-down box are not processed here, and base.OnPreviewKeyDown is never called.
            if (e.OriginalSource.GetType() == typeof(TrackSlider) && e.Source.GetType() == typeof(DoubleRangeSlider))
            {
                base.OnPreviewKeyDown_Slider(e);
            }
        }

        /// <summary>
        /// Steps FocusedSlider by one wheel notch through Slider's non-public step methods, which
        /// are found by reflection.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsReadOnly) return;

            // The sign of Delta picks the direction. A zero Delta steps nothing but still marks
            // the event handled.
            if (FocusedSlider != null && !e.Handled)
            {
                if (e.Delta < 0)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        // Shift narrows the step: SmallChange is set to Point_ZeroOne_dB for the
                        // call and then set to One_dB, not back to its previous value. Without
                        // Shift, the large step methods move the slider by its LargeChange.
                        FocusedSlider.SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                        FocusedSlider.GetType().GetMethod("OnDecreaseSmall",
                            BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FocusedSlider, null);
                        FocusedSlider.SmallChange = DoubleGainSlider.One_dB;
                    }
                    else
                    {
                        FocusedSlider.GetType().GetMethod("OnDecreaseLarge",
                            BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FocusedSlider, null);
                    }

                }

                else if (e.Delta > 0)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    {
                        FocusedSlider.SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                        FocusedSlider.GetType().GetMethod("OnIncreaseSmall",
                            BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FocusedSlider, null);
                        FocusedSlider.SmallChange = DoubleGainSlider.One_dB;
                    }
                    else
                    {
                        FocusedSlider.GetType().GetMethod("OnIncreaseLarge",
                            BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FocusedSlider, null);
                    }

                }

                // Marking the event handled keeps the base and outer handlers from applying the
                // same wheel notch again.
                e.Handled = true;
            }
        }
        #endregion
    }
}
