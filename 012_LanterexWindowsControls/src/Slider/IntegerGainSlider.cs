/*
 * Combines the base WPF Slider with two template parts, a TrackSlider fader and an IntegerUpDown
 * spin box. OnApplyTemplate looks them up by name and hands them to property setters that move
 * event subscriptions from any earlier part to the new one. Value drives the display:
 * OnValueChanged writes the value, truncated to an integer, into the spin box's text box, and that
 * text box's TextChanged handler copies the text into ValueString. Key, wheel and Tab handling
 * step the value in LargeChange units and pass focus between fader and spin box, while focus and
 * mouse-button state choose the thumb image. Most visual dependency properties call RefreshLayout
 * when they change, so the template is measured and drawn again.
 */
using Lanterex.Windows.Controls.Primitives;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// The template is expected to supply PART_UpDown and PART_TrackSlider; if either is absent its
    /// property stays null, and the code paths that test for null skip their work.
    /// </summary>
    [TemplatePart(Name = "PART_UpDown", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_TrackSlider", Type = typeof(TrackSlider))]
    public class IntegerGainSlider : System.Windows.Controls.Slider, IGainSlider
    {
        #region Data Members

        /// <summary>
        /// Backing fields for the template parts, written only through the Slider and IntegerUpDown
        /// property setters so that event subscriptions always match the part currently held.
        /// </summary>
        IntegerUpDown _IntegerUpDown;
        TrackSlider _Slider;

        /// <summary>
        /// Set on preview left-button down and cleared on button up; OnGotFocus reads it to tell
        /// focus gained by a click from focus gained by the keyboard.
        /// </summary>
        bool IsLeftMouseButtonDown;

        /// <summary>
        /// Holds a copy of the spin box text, written by the TextChanged handler attached in
        /// IntegerUpDown_TextBoxLoaded; it binds two-way by default, so a binding on it pushes that
        /// text outward without setting Mode.
        /// </summary>
        public static readonly DependencyProperty ValueStringProperty = DependencyProperty.Register("ValueString", typeof(string), typeof(IntegerGainSlider), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty LabelDisplayTypeProperty = DependencyProperty.Register("LabelDisplayType", typeof(LabelDisplayType), typeof(IntegerGainSlider), new UIPropertyMetadata(LabelDisplayType.EndCapsAndKeyValueMarkers));
        public static readonly DependencyProperty LablePlacementProperty = DependencyProperty.Register("LablePlacement", typeof(LablePlacement), typeof(IntegerGainSlider), new UIPropertyMetadata(LablePlacement.Both));
        public static readonly DependencyProperty LableSuffixProperty = DependencyProperty.Register("LableSuffix", typeof(string), typeof(IntegerGainSlider), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty CustomMinLabelProperty = DependencyProperty.Register("CustomMinLabel", typeof(string), typeof(IntegerGainSlider), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty CustomMaxLabelProperty = DependencyProperty.Register("CustomMaxLabel", typeof(string), typeof(IntegerGainSlider), new UIPropertyMetadata(string.Empty));
        /// <summary>
        /// Changing this one, or the brush, tick width, shadow, marker and tick-hiding properties
        /// below, runs RefreshLayout so that labels and ticks are redrawn from the new value.
        /// </summary>
        public static readonly DependencyProperty UseCustomMinMaxLabelsProperty = DependencyProperty.Register("UseCustomMinMaxLabels", typeof(bool), typeof(IntegerGainSlider), new UIPropertyMetadata(false, OnUseCustomMinMaxLabelsPropertyChanged));
        public static readonly DependencyProperty TextBoxSpinnerSuffixProperty = DependencyProperty.Register("TextBoxSpinnerSuffix", typeof(string), typeof(IntegerGainSlider), new UIPropertyMetadata("dB"));
        public static readonly DependencyProperty SmallTickColorProperty = DependencyProperty.Register("SmallTickColor", typeof(Color), typeof(IntegerGainSlider), new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110)));
        public static readonly DependencyProperty LargeTickColorProperty = DependencyProperty.Register("LargeTickColor", typeof(Color), typeof(IntegerGainSlider), new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110)));
        public static readonly DependencyProperty MinMaxForegroundProperty = DependencyProperty.Register("MinMaxForeground", typeof(Brush), typeof(IntegerGainSlider), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnMinMaxForegroundPropertyChanged));
        public static readonly DependencyProperty TickValueForegroundProperty = DependencyProperty.Register("TickValueForeground", typeof(Brush), typeof(IntegerGainSlider), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnTickValueForegroundPropertyChanged));
        public static readonly DependencyProperty LargeTickWidthProperty = DependencyProperty.Register("LargeTickWidth", typeof(int), typeof(IntegerGainSlider), new UIPropertyMetadata(9, OnKeyValueTickSizePropertyChanged));
        public static readonly DependencyProperty LargeTickShadowColorProperty = DependencyProperty.Register("LargeTickShadowColor", typeof(Color), typeof(IntegerGainSlider), new UIPropertyMetadata(Color.FromArgb(255, 239, 239, 239), LargeTickShadowColorPropertyChanged));
        /// <summary>
        /// Defaults to a single marker at 0; only assigning a whole new collection runs the change
        /// callback, since adding to or editing the existing collection does not change the
        /// property itself.
        /// </summary>
        public static readonly DependencyProperty KeyValueMarkersProperty = DependencyProperty.Register("KeyValueMarkers", typeof(DoubleCollection), typeof(IntegerGainSlider), new UIPropertyMetadata(new DoubleCollection() { 0 }, OnKeyValueMarkersProperty));
        public static readonly DependencyProperty TextBoxSpinnerWidthProperty = DependencyProperty.Register("TextBoxSpinnerWidth", typeof(int), typeof(IntegerGainSlider), new UIPropertyMetadata(59));

        public static readonly DependencyProperty HideSmallTicksProperty = DependencyProperty.Register("HideSmallTicks", typeof(bool), typeof(IntegerGainSlider), new UIPropertyMetadata(false, OnHideSmallTicksPropertyChanged));
        public static readonly DependencyProperty HideMediumTicksProperty = DependencyProperty.Register("HideMediumTicks", typeof(bool), typeof(IntegerGainSlider), new UIPropertyMetadata(false, OnHideMediumTicksPropertyChanged));
        /// <summary>
        /// Checked by both Tab handlers and OnMouseWheel, which return early when it is true.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(IntegerGainSlider), new UIPropertyMetadata(false));

        /// <summary>
        /// OnValueChanged does not read this property; its own range check decides what happens to
        /// a value outside Minimum and Maximum.
        /// </summary>
        public static readonly DependencyProperty OutOfRangeBehaviorProperty = DependencyProperty.Register("OutOfRangeBehavior", typeof(OutOfRangeBehavior), typeof(IntegerGainSlider), new UIPropertyMetadata(OutOfRangeBehavior.DeclineNewValue));

        /// <summary>
        /// These four reuse names that the base Slider already defines, so within this assembly the
        /// members below read this class's own values rather than the inherited ones; Orientation
        /// here defaults to Vertical.
        /// </summary>
        internal static readonly DependencyProperty IsSelectionRangeEnabledProperty = DependencyProperty.Register("IsSelectionRangeEnabled", typeof(bool), typeof(IntegerGainSlider), new UIPropertyMetadata(false));
        internal static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(IntegerGainSlider), new UIPropertyMetadata(Orientation.Vertical));
        internal static readonly DependencyProperty SelectionStartProperty = DependencyProperty.Register("SelectionStart", typeof(double), typeof(IntegerGainSlider), new UIPropertyMetadata((double)0));
        internal static readonly DependencyProperty SelectionEndProperty = DependencyProperty.Register("SelectionEnd", typeof(double), typeof(IntegerGainSlider), new UIPropertyMetadata((double)0));

        public static readonly DependencyProperty DisabledDisplayValueTypeProperty = DependencyProperty.Register("DisabledDisplayValueType", typeof(DisabledDisplayValueType), typeof(IntegerGainSlider), new UIPropertyMetadata(DisabledDisplayValueType.NotApplicable));
        #endregion

        #region Routed Events
        /// <summary>
        /// Both events bubble, so a container can handle them for any gain slider inside it;
        /// SpinnerSelected relays the spin box's own SpinnerSelected, and ThumbSelected fires on a
        /// left press on the fader thumb.
        /// </summary>
        public static readonly RoutedEvent SpinnerSelectedEvent = EventManager.RegisterRoutedEvent("SpinnerSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntegerGainSlider));
        public static readonly RoutedEvent ThumbSelectedEvent = EventManager.RegisterRoutedEvent("ThumbSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntegerGainSlider));
        #endregion

        #region Constructors
        static IntegerGainSlider()
        {
            // Points the default style key at this type so the theme style for IntegerGainSlider,
            // which carries the named parts, is used instead of the plain Slider style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerGainSlider), new FrameworkPropertyMetadata(typeof(IntegerGainSlider)));
        }
        #endregion

        #region Template Parts
        protected TrackSlider Slider
        {
            get { return _Slider; }
            // Unhooks the four handlers from the old fader before hooking the new one, so a
            // reapplied template leaves no handlers on a discarded part and does not attach the
            // same handler twice.
            set
            {
                if (_Slider != null)
                {
                    _Slider.ThumbInitialized -= Slider_ThumbInitialized;
                    _Slider.PreviewKeyDown -= Slider_PreviewKeyDown;
                    _Slider.GotFocus -= Slider_GotFocus;
                    _Slider.LostFocus -= Slider_LostFocus;
                }

                _Slider = value;

                if (_Slider != null)
                {
                    _Slider.ThumbInitialized += Slider_ThumbInitialized;
                    _Slider.PreviewKeyDown += Slider_PreviewKeyDown;
                    _Slider.GotFocus += Slider_GotFocus;
                    _Slider.LostFocus += Slider_LostFocus;
                }
            }
        }
        protected IntegerUpDown IntegerUpDown
        {
            get { return _IntegerUpDown; }
            // Uses the same swap as Slider: handlers leave the old spin box before they are added
            // to the new one.
            set
            {
                if (_IntegerUpDown != null)
                {
                    _IntegerUpDown.TextBoxLoaded -= IntegerUpDown_TextBoxLoaded;
                    _IntegerUpDown.SpinnerSelected -= IntegerUpDown_SpinnerSelected;
                    _IntegerUpDown.PreviewKeyDown -= IntegerUpDown_PreviewKeyDown;
                }

                _IntegerUpDown = value;

                if (_IntegerUpDown != null)
                {
                    _IntegerUpDown.TextBoxLoaded += IntegerUpDown_TextBoxLoaded;
                    _IntegerUpDown.SpinnerSelected += IntegerUpDown_SpinnerSelected;
                    _IntegerUpDown.PreviewKeyDown += IntegerUpDown_PreviewKeyDown;
                }
            }
        }
        #endregion

        #region CLR Properties
        public string ValueString
        {
            get { return (string)GetValue(ValueStringProperty); }
            set { SetValue(ValueStringProperty, value); }
        }
        public LabelDisplayType LabelDisplayType
        {
            get { return (LabelDisplayType)GetValue(LabelDisplayTypeProperty); }
            set { SetValue(LabelDisplayTypeProperty, value); }
        }
        public LablePlacement LablePlacement
        {
            get { return (LablePlacement)GetValue(LablePlacementProperty); }
            set { SetValue(LablePlacementProperty, value); }
        }
        public string LableSuffix
        {
            get { return (string)GetValue(LableSuffixProperty); }
            set { SetValue(LableSuffixProperty, value); }
        }
        public string CustomMinLabel
        {
            get { return (string)GetValue(CustomMinLabelProperty); }
            set { SetValue(CustomMinLabelProperty, value); }
        }
        public string CustomMaxLabel
        {
            get { return (string)GetValue(CustomMaxLabelProperty); }
            set { SetValue(CustomMaxLabelProperty, value); }
        }
        public bool UseCustomMinMaxLabels
        {
            get { return (bool)GetValue(UseCustomMinMaxLabelsProperty); }
            set { SetValue(UseCustomMinMaxLabelsProperty, value); }
        }
        private static void OnUseCustomMinMaxLabelsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public string TextBoxSpinnerSuffix
        {
            get { return (string)GetValue(TextBoxSpinnerSuffixProperty); }
            set { SetValue(TextBoxSpinnerSuffixProperty, value); }
        }
        private static void OnTextBoxSpinnerSuffixProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public Color SmallTickColor
        {
            get { return (Color)GetValue(SmallTickColorProperty); }
            set { SetValue(SmallTickColorProperty, value); }
        }
        public Color LargeTickColor
        {
            get { return (Color)GetValue(LargeTickColorProperty); }
            set { SetValue(LargeTickColorProperty, value); }
        }
        public Brush MinMaxForeground
        {
            get { return (Brush)GetValue(MinMaxForegroundProperty); }
            set { SetValue(MinMaxForegroundProperty, value); }
        }
        private static void OnMinMaxForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public Brush TickValueForeground
        {
            get { return (Brush)GetValue(TickValueForegroundProperty); }
            set { SetValue(TickValueForegroundProperty, value); }
        }
        private static void OnTickValueForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public int LargeTickWidth
        {
            get { return (int)GetValue(LargeTickWidthProperty); }
            set { SetValue(LargeTickWidthProperty, value); }
        }
        private static void OnKeyValueTickSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public Color LargeTickShadowColor
        {
            get { return (Color)GetValue(LargeTickShadowColorProperty); }
            set { SetValue(LargeTickShadowColorProperty, value); }
        }
        private static void LargeTickShadowColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public DoubleCollection KeyValueMarkers
        {
            get { return (DoubleCollection)GetValue(KeyValueMarkersProperty); }
            set { SetValue(KeyValueMarkersProperty, value); }
        }
        private static void OnKeyValueMarkersProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public int TextBoxSpinnerWidth
        {
            get { return (int)GetValue(TextBoxSpinnerWidthProperty); }
            set { SetValue(TextBoxSpinnerWidthProperty, value); }
        }
        public bool HideSmallTicks
        {
            get { return (bool)GetValue(HideSmallTicksProperty); }
            set { SetValue(HideSmallTicksProperty, value); }
        }
        private static void OnHideSmallTicksPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public bool HideMediumTicks
        {
            get { return (bool)GetValue(HideMediumTicksProperty); }
            set { SetValue(HideMediumTicksProperty, value); }
        }
        private static void OnHideMediumTicksPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((d as IntegerGainSlider)).RefreshLayout();
        }
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public OutOfRangeBehavior OutOfRangeBehavior
        {
            get { return (OutOfRangeBehavior)GetValue(OutOfRangeBehaviorProperty); }
            set { SetValue(OutOfRangeBehaviorProperty, value); }
        }
        internal bool IsSelectionRangeEnabled
        {
            get { return (bool)GetValue(IsSelectionRangeEnabledProperty); }
            set { SetValue(IsSelectionRangeEnabledProperty, value); }
        }
        internal Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        internal double SelectionStart
        {
            get { return (double)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }
        internal double SelectionEnd
        {
            get { return (double)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }


        public DisabledDisplayValueType DisabledDisplayValueType
        {
            get { return (DisabledDisplayValueType)GetValue(DisabledDisplayValueTypeProperty); }
            set { SetValue(DisabledDisplayValueTypeProperty, value); }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Tab from the spin box leaves the control forward and Shift+Tab goes back to the fader,
        /// so fader and spin box act as a pair of tab stops. Marking the key handled stops default
        /// navigation from moving focus a second time. When IsReadOnly is true the method returns
        /// without touching e, so Tab falls back to normal navigation.
        /// </summary>
        void IntegerUpDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly) return;

            if (e.Key == Key.Tab)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    Slider.Focus();
                else
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                e.Handled = true;
            }
            else e.Handled = false;
        }
        /// <summary>
        /// Re-raises the spin box's selection as this control's own bubbling SpinnerSelected event,
        /// so listeners see the gain slider as the source.
        /// </summary>
        void IntegerUpDown_SpinnerSelected(object sender, RoutedEventArgs e)
        {
            OnSpinnerSelected(new RoutedEventArgs(SpinnerSelectedEvent));
        }
        /// <summary>
        /// Runs when the spin box reports its text box has loaded, because ProtectedTextBox is read
        /// here; from then on every text change is copied into ValueString.
        /// </summary>
        void IntegerUpDown_TextBoxLoaded(object sender, EventArgs e)
        {
            IntegerUpDown.ProtectedTextBox.TextChanged += (ss, ee) =>
            {
                ValueString = IntegerUpDown.ProtectedTextBox.Text;
            };
        }
        /// <summary>
        /// Mirrors the spin box handler: Tab moves to the spin box, and Shift+Tab leaves the
        /// control backward.
        /// </summary>
        void Slider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly) return;

            if (e.Key == Key.Tab)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                else
                    IntegerUpDown.Focus();
                e.Handled = true;

            }
            else e.Handled = false;
        }
        /// <summary>
        /// Focus changes on the fader are passed to this control's OnLostFocus and OnGotFocus
        /// overrides, so the thumb image follows the fader's focus.
        /// </summary>
        void Slider_LostFocus(object sender, RoutedEventArgs e)
        {
            OnLostFocus(e);
        }
        void Slider_GotFocus(object sender, RoutedEventArgs e)
        {
            OnGotFocus(e);
        }
        /// <summary>
        /// Waits until the fader reports its thumb exists before attaching the press handler; using
        /// the preview event means ThumbSelected is raised even if the thumb marks the bubbling
        /// press as handled.
        /// </summary>
        void Slider_ThumbInitialized(object sender, EventArgs e)
        {
            if (Slider.FaderThumb != null)
                Slider.FaderThumb.PreviewMouseLeftButtonDown += (ss, ee) => OnThumbSelected(new RoutedEventArgs(ThumbSelectedEvent));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Forces a layout pass straight away, then invalidates arrange, measure and render, so the
        /// next pass rebuilds ticks and labels from the current property values.
        /// </summary>
        void RefreshLayout()
        {
            UpdateLayout();
            InvalidateArrange();
            InvalidateMeasure();
            InvalidateVisual();
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// The base call comes first so the template tree exists; the as-casts turn a missing part
        /// or a part of the wrong type into null, which the property setters accept.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IntegerUpDown = GetTemplateChild("PART_UpDown") as IntegerUpDown;
            Slider = GetTemplateChild("PART_TrackSlider") as TrackSlider;
        }

        /// <summary>
        /// The flag is set before the bubbling press reaches the fader, so if that press gives the
        /// fader focus, OnGotFocus picks the mouse-down image; this handler itself then shows the
        /// focused image.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            IsLeftMouseButtonDown = true;

            base.OnPreviewMouseLeftButtonDown(e);

            if (Slider == null) return;

            Slider.FaderThumb.ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
        }
        /// <summary>
        /// Clears the flag and returns the thumb to the default image on release, even when the
        /// fader still holds focus.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            IsLeftMouseButtonDown = false;

            base.OnPreviewMouseLeftButtonUp(e);

            if (Slider == null) return;

            Slider.FaderThumb.ThumbImage.Source = ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
        }
        /// <summary>
        /// Focus that arrives while the left button is held shows the mouse-down image; focus that
        /// arrives from the keyboard shows the focused image.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (Slider == null) return;

            if (!IsLeftMouseButtonDown)
            {
                Slider.FaderThumb.ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
            }
            else
            {
                Slider.FaderThumb.ThumbImage.Source = ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.MainThumb];
            }
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            if (Slider == null) return;

            Slider.FaderThumb.ThumbImage.Source = ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
        }
        /// <summary>
        /// A value outside Minimum and Maximum is undone: assigning oldValue to Value runs this
        /// method again for the change back, which takes the in-range branch, and the spin box text
        /// is reset. The base call is skipped for the rejected value. With Minimum -60 and Maximum
        /// 12, a value of 15 reverts to the previous value, say 3, and the text shows 3. For
        /// in-range values the text truncates toward zero: 2.7 shows 2 and -2.7 shows -2.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (newValue > Maximum || newValue < Minimum)
            {
                Value = oldValue;

                if (IntegerUpDown != null)
                    IntegerUpDown.ProtectedTextBox.Text = ((int)oldValue).ToString();
            }
            else
            {
                base.OnValueChanged(oldValue, newValue);

                if (IntegerUpDown != null)
                    IntegerUpDown.ProtectedTextBox.Text = ((int)newValue).ToString();

            }
        }
        /// <summary>
        /// Keys whose original source is a WatermarkTextBox go to the base handler unchanged, so
        /// arrows and plus or minus typed there are not turned into fader steps.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(WatermarkTextBox))
            {
                base.OnPreviewKeyDown(e);
                return;
            }

            switch (e.Key)
            {
                // Page keys step by DoubleGainSlider.Five_dB. It is placed in LargeChange for a
                // single increase or decrease call, and LargeChange is then set to
                // DoubleGainSlider.One_dB. As a result, later arrow keys and wheel turns step by
                // One_dB, whatever LargeChange held before.
                case Key.PageUp:
                    if (!IsReadOnly)
                    {
                        LargeChange = DoubleGainSlider.Five_dB;
                        base.OnIncreaseLarge();
                        LargeChange = DoubleGainSlider.One_dB;
                    }
                    e.Handled = true;
                    break;
                case Key.PageDown:
                    if (!IsReadOnly)
                    {
                        LargeChange = DoubleGainSlider.Five_dB;
                        base.OnDecreaseLarge();
                        LargeChange = DoubleGainSlider.One_dB;
                    }
                    e.Handled = true;
                    break;
                // Arrow keys and plus or minus step by the current LargeChange, not SmallChange;
                // marking them handled keeps the key from reaching the base Slider's own key
                // handling, which would move the value again.
                case Key.Up:
                case Key.Right:
                case Key.Add:
                case Key.OemPlus:
                    if (!IsReadOnly)
                        base.OnIncreaseLarge();
                    e.Handled = true;
                    break;
                case Key.Left:
                case Key.Down:
                case Key.Subtract:
                case Key.OemMinus:
                    if (!IsReadOnly)
                        base.OnDecreaseLarge();
                    e.Handled = true;
                    break;
                // Home, End and any key not listed keep Handled false, so they continue to the
                // normal key events; base.OnPreviewKeyDown is called only on the text box branch.
                case Key.End:
                case Key.Home:
                    break;
            }
        }
        /// <summary>
        /// Each wheel event gives one LargeChange step, whatever the size of Delta: a Delta of -120
        /// decreases once, and so does -360. A Delta of zero changes nothing but is still marked
        /// handled. When IsReadOnly is true the method returns before marking, so the wheel event
        /// stays free for a parent.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsReadOnly) return;

            if (!e.Handled)
            {
                if (e.Delta < 0)
                    base.OnDecreaseLarge();
                else if (0 < e.Delta)
                    base.OnIncreaseLarge();

                e.Handled = true;
            }
        }
        #endregion

        #region Events
        public event RoutedEventHandler SpinnerSelected
        {
            add { AddHandler(SpinnerSelectedEvent, value); }
            remove { RemoveHandler(SpinnerSelectedEvent, value); }
        }
        /// <summary>
        /// Raises the event from this control, so its source is the gain slider; a subclass can
        /// override this to react before the event is raised, or in place of raising it.
        /// </summary>
        protected virtual void OnSpinnerSelected(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }
        public event RoutedEventHandler ThumbSelected
        {
            add { AddHandler(ThumbSelectedEvent, value); }
            remove { RemoveHandler(ThumbSelectedEvent, value); }
        }
        protected virtual void OnThumbSelected(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }
        #endregion

        #region IGainSlider
        /// <summary>
        /// The explicit IGainSlider members pass straight through to the inherited Slider
        /// properties, so setting them through the interface is the same as setting them on the
        /// control.
        /// </summary>
        AutoToolTipPlacement IGainSlider.AutoToolTipPlacement { get { return AutoToolTipPlacement; } set { AutoToolTipPlacement = value; } }
        int IGainSlider.AutoToolTipPrecision { get { return AutoToolTipPrecision; } set { AutoToolTipPrecision = value; } }
        bool IGainSlider.IsDirectionReversed { get { return IsDirectionReversed; } set { IsDirectionReversed = value; } }
        bool IGainSlider.IsMoveToPointEnabled { get { return IsMoveToPointEnabled; } set { IsMoveToPointEnabled = value; } }
        bool IGainSlider.IsSnapToTickEnabled { get { return IsSnapToTickEnabled; } set { IsSnapToTickEnabled = value; } }
        double IGainSlider.TickFrequency { get { return TickFrequency; } set { TickFrequency = value; } }
        TickPlacement IGainSlider.TickPlacement { get { return TickPlacement; } set { TickPlacement = value; } }
        #endregion
    }
}
