/*
 * A WPF meter control built on the integer up-down control. Its look comes from a default style
 * found by its type key, and it exposes tick, label, colour and marker settings as dependency
 * properties. Each value change is copied into ValueString as text. Ten of the properties register
 * a change callback that funnels into RefreshLayout, which forces a layout pass and then queues
 * new measure, arrange and render passes. OnApplyTemplate looks up a named Border part from the
 * applied template and stores it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Lanterex.Windows.Controls.Primitives;
using Lanterex.Windows.Controls.Slider;

namespace Lanterex.Windows.Controls.Meters
{
    /// <summary>
    /// Tells tools and template authors that the template may supply a Border named
    /// PART_PeakIndicator; if it is absent the lookup just yields null.
    /// </summary>
    [TemplatePart(Name = "PART_PeakIndicator", Type = typeof(Border))]
    public class AudioGradientMeter : IntegerUpDown
    {
        #region Fields (21)
        /// <summary>
        /// Set in OnApplyTemplate. It is null until a template is applied, and stays null if the
        /// template has no part of that name or the part is not a Border.
        /// </summary>
        private Border peakIndicator;
        /// <summary>
        /// Registered without a change callback, so setting it does not call RefreshLayout.
        /// </summary>
        public static readonly DependencyProperty LabelDisplayTypeProperty = DependencyProperty.Register("LabelDisplayType", typeof(LabelDisplayType), typeof(AudioGradientMeter), new UIPropertyMetadata(LabelDisplayType.EndCapsAndKeyValueMarkers));
        /// <summary>
        /// Changing placement calls RefreshLayout through OnLablePlacementPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LablePlacementProperty = DependencyProperty.Register("LablePlacement", typeof(LablePlacement), typeof(AudioGradientMeter), new UIPropertyMetadata(LablePlacement.Right, OnLablePlacementPropertyChanged));
        public static readonly DependencyProperty LableSuffixProperty = DependencyProperty.Register("LableSuffix", typeof(string), typeof(AudioGradientMeter), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty CustomMinLabelProperty = DependencyProperty.Register("CustomMinLabel", typeof(string), typeof(AudioGradientMeter), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty CustomMaxLabelProperty = DependencyProperty.Register("CustomMaxLabel", typeof(string), typeof(AudioGradientMeter), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty UseCustomMinMaxLabelsProperty = DependencyProperty.Register("UseCustomMinMaxLabels", typeof(bool), typeof(AudioGradientMeter), new UIPropertyMetadata(false, OnUseCustomMinMaxLabelsPropertyChanged));
        public static readonly DependencyProperty ValueStringProperty = DependencyProperty.Register("ValueString", typeof(string), typeof(AudioGradientMeter), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsClippingProperty = DependencyProperty.Register("IsClipping", typeof(bool), typeof(AudioGradientMeter), new UIPropertyMetadata(false));
        public static readonly DependencyProperty SmallTickColorProperty = DependencyProperty.Register("SmallTickColor", typeof(Color), typeof(AudioGradientMeter), new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110)));
        public static readonly DependencyProperty LargeTickColorProperty = DependencyProperty.Register("LargeTickColor", typeof(Color), typeof(AudioGradientMeter), new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110)));
        /// <summary>
        /// A reference-type default in metadata is a single brush object shared by every meter that
        /// has not been given its own value; TickValueForeground's default works the same way. An
        /// alpha of 50 out of 255 makes the default black mostly transparent.
        /// </summary>
        public static readonly DependencyProperty MinMaxForegroundProperty = DependencyProperty.Register("MinMaxForeground", typeof(Brush), typeof(AudioGradientMeter), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnMinMaxForegroundPropertyChanged));
        public static readonly DependencyProperty TickValueForegroundProperty = DependencyProperty.Register("TickValueForeground", typeof(Brush), typeof(AudioGradientMeter), new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnTickValueForegroundPropertyChanged));
        public static readonly DependencyProperty LargeTickShadowColorProperty = DependencyProperty.Register("LargeTickShadowColor", typeof(Color), typeof(AudioGradientMeter), new UIPropertyMetadata(Color.FromArgb(255, 239, 239, 239), LargeTickShadowColorPropertyChanged));
        /// <summary>
        /// The default DoubleCollection is likewise one instance shared by all meters left at the
        /// default.
        /// </summary>
        public static readonly DependencyProperty KeyValueMarkersProperty = DependencyProperty.Register("KeyValueMarkers", typeof(DoubleCollection), typeof(AudioGradientMeter), new UIPropertyMetadata(new DoubleCollection(), OnKeyValueMarkersProperty));
        public static readonly DependencyProperty TickPlacementProperty = DependencyProperty.Register("TickPlacement", typeof(TickPlacement), typeof(AudioGradientMeter), new UIPropertyMetadata(TickPlacement.BottomRight, OnTickPlacementPropertyChanged));
        public static readonly DependencyProperty IsDirectionReversedProperty = DependencyProperty.Register("IsDirectionReversed", typeof(bool), typeof(AudioGradientMeter), new UIPropertyMetadata(false));
        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register("TickFrequency", typeof(double), typeof(AudioGradientMeter), new UIPropertyMetadata((double)1));
        /// <summary>
        /// Changing it calls RefreshLayout; the value is not range-checked here, so any double is
        /// stored as given.
        /// </summary>
        public static readonly DependencyProperty LimeToYellowOffsetProperty = DependencyProperty.Register("LimeToYellowOffset", typeof(double), typeof(AudioGradientMeter), new UIPropertyMetadata((double)0.825, OnLimeToYellowOffsetPropertyChanged));
        public static readonly DependencyProperty HideSmallTicksProperty = DependencyProperty.Register("HideSmallTicks", typeof(bool), typeof(AudioGradientMeter), new UIPropertyMetadata(true, OnHideSmallTicksPropertyChanged));
        /// <summary>
        /// Its callback is OnKeyValueTickSizePropertyChanged, so a new width re-runs layout through
        /// RefreshLayout. The int is not validated, so zero or negative widths are stored as given.
        /// </summary>
        public static readonly DependencyProperty LargeTickWidthProperty = DependencyProperty.Register("LargeTickWidth", typeof(int), typeof(AudioGradientMeter), new UIPropertyMetadata(9, OnKeyValueTickSizePropertyChanged));
        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Overriding the default style key makes WPF look up the style keyed by AudioGradientMeter
        /// in the theme resources, instead of using the base control's style.
        /// </summary>
        static AudioGradientMeter()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioGradientMeter), new FrameworkPropertyMetadata((typeof(AudioGradientMeter))));
        }

        public AudioGradientMeter()
            : base()
        {
            // Runs after the base constructor, so it replaces whatever OutOfRangeBehavior that
            // constructor left with AcceptNewValue.
            this.OutOfRangeBehavior = Primitives.OutOfRangeBehavior.AcceptNewValue;
        }

        #endregion Constructors

        #region Methods (4)

        // Protected Methods (2) 

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Lets the base class handle the value first, then mirrors the new value into ValueString,
        /// so the text follows each numeric change.
        /// </summary>
        protected override void OnValueChanged(int? oldValue, int? newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            try
            {
                // Nullable int ToString gives "" when the value is null and the digits otherwise,
                // e.g. 42 becomes "42". Any exception from setting the property is swallowed, and
                // ValueString keeps its previous text.
                this.ValueString = newValue.ToString();
            }
            catch
            {
            }
        }

        // Public Methods (1) 

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null when no element has that name, and the as-cast
                // turns a non-Border element into null. In both cases the field ends up null
                // rather than an exception being thrown.
                this.peakIndicator = this.GetTemplateChild("PART_PeakIndicator") as Border;
            }
            catch
            {
            }
        }

        // Private Methods (1) 

        private void RefreshLayout()
        {
            // UpdateLayout runs any pending layout synchronously now. The three invalidations
            // afterwards mark measure, arrange and render dirty, so another pass follows that
            // picks up the property that triggered this call.
            this.UpdateLayout();
            this.InvalidateArrange();
            this.InvalidateMeasure();
            this.InvalidateVisual();
        }

        #endregion Methods

        #region Properties (20)

        public LabelDisplayType LabelDisplayType
        {
            get { return (LabelDisplayType)this.GetValue(LabelDisplayTypeProperty); }
            set { this.SetValue(LabelDisplayTypeProperty, value); }
        }

        public LablePlacement LablePlacement
        {
            get { return (LablePlacement)this.GetValue(LablePlacementProperty); }
            set { this.SetValue(LablePlacementProperty, value); }
        }

        public string LableSuffix
        {
            get { return (string)this.GetValue(LableSuffixProperty); }
            set { this.SetValue(LableSuffixProperty, value); }
        }

        public string CustomMinLabel
        {
            get { return (string)this.GetValue(CustomMinLabelProperty); }
            set { this.SetValue(CustomMinLabelProperty, value); }
        }

        public string CustomMaxLabel
        {
            get { return (string)this.GetValue(CustomMaxLabelProperty); }
            set { this.SetValue(CustomMaxLabelProperty, value); }
        }

        public bool UseCustomMinMaxLabels
        {
            get { return (bool)this.GetValue(UseCustomMinMaxLabelsProperty); }
            set { this.SetValue(UseCustomMinMaxLabelsProperty, value); }
        }

        /// <summary>
        /// Written by OnValueChanged on each value change; a value set directly here is overwritten
        /// by the next value change.
        /// </summary>
        public string ValueString
        {
            get { return (string)this.GetValue(ValueStringProperty); }
            set { this.SetValue(ValueStringProperty, value); }
        }

        /// <summary>
        /// Nothing in this class sets IsClipping; it only holds what callers assign, defaulting to
        /// false.
        /// </summary>
        public bool IsClipping
        {
            get { return (bool)this.GetValue(IsClippingProperty); }
            set { this.SetValue(IsClippingProperty, value); }
        }

        public Color SmallTickColor
        {
            get { return (Color)this.GetValue(SmallTickColorProperty); }
            set { this.SetValue(SmallTickColorProperty, value); }
        }

        public Color LargeTickColor
        {
            get { return (Color)this.GetValue(LargeTickColorProperty); }
            set { this.SetValue(LargeTickColorProperty, value); }
        }

        public Brush MinMaxForeground
        {
            get { return (Brush)this.GetValue(MinMaxForegroundProperty); }
            set { this.SetValue(MinMaxForegroundProperty, value); }
        }

        public Brush TickValueForeground
        {
            get { return (Brush)this.GetValue(TickValueForegroundProperty); }
            set { this.SetValue(TickValueForegroundProperty, value); }
        }

        public Color LargeTickShadowColor
        {
            get { return (Color)this.GetValue(LargeTickShadowColorProperty); }
            set { this.SetValue(LargeTickShadowColorProperty, value); }
        }

        /// <summary>
        /// Assigning a new collection raises OnKeyValueMarkersProperty; adding to or removing from
        /// the existing collection does not.
        /// </summary>
        public DoubleCollection KeyValueMarkers
        {
            get { return (DoubleCollection)this.GetValue(KeyValueMarkersProperty); }
            set { this.SetValue(KeyValueMarkersProperty, value); }
        }

        public TickPlacement TickPlacement
        {
            get { return (TickPlacement)this.GetValue(TickPlacementProperty); }
            set { this.SetValue(TickPlacementProperty, value); }
        }

        public bool IsDirectionReversed
        {
            get { return (bool)this.GetValue(IsDirectionReversedProperty); }
            set { this.SetValue(IsDirectionReversedProperty, value); }
        }

        /// <summary>
        /// Has no callback and no validation, so zero or negative frequencies are stored as given
        /// and no RefreshLayout runs.
        /// </summary>
        public double TickFrequency
        {
            get { return (double)this.GetValue(TickFrequencyProperty); }
            set { this.SetValue(TickFrequencyProperty, value); }
        }

        public double LimeToYellowOffset
        {
            get { return (double)this.GetValue(LimeToYellowOffsetProperty); }
            set { this.SetValue(LimeToYellowOffsetProperty, value); }
        }

        public bool HideSmallTicks
        {
            get { return (bool)this.GetValue(HideSmallTicksProperty); }
            set { this.SetValue(HideSmallTicksProperty, value); }
        }

        public int LargeTickWidth
        {
            get { return (int)this.GetValue(LargeTickWidthProperty); }
            set { this.SetValue(LargeTickWidthProperty, value); }
        }

        #endregion Properties

        #region Delegates and Events (10)

        /// <summary>
        /// Each of the ten callbacks below does the same thing: it casts the changed object to
        /// AudioGradientMeter and calls RefreshLayout. As a result, every change to these
        /// properties costs a synchronous layout pass.
        /// </summary>
        static private void OnHideSmallTicksPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        /// <summary>
        /// The name differs from the property it serves: this callback is registered for
        /// LargeTickWidth.
        /// </summary>
        static private void OnKeyValueTickSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnLablePlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnLimeToYellowOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnMinMaxForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnTickValueForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        /// <summary>
        /// Registered for KeyValueMarkers; it runs only when the whole collection is reassigned.
        /// </summary>
        static private void OnKeyValueMarkersProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnTickPlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        static private void OnUseCustomMinMaxLabelsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }

        /// <summary>
        /// Serves LargeTickShadowColor even though, unlike the others, its name has no On prefix.
        /// </summary>
        static private void LargeTickShadowColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioGradientMeter).RefreshLayout();
        }
        #endregion Delegates and Events
    }
}
