/*
 * Extends the WPF Slider into a vertical fader whose appearance is driven by dependency
 * properties; most label, tick and colour properties call RefreshLayout when they change, which
 * forces a new layout and redraw. Once the template is applied, OnApplyTemplate fetches the thumb
 * and track parts, raises ThumbInitialized and pushes the thumb and repeat-button styles onto
 * them, so styles assigned earlier are held in their properties until then. Assigning the thumb
 * moves the mouse handlers from the old thumb to the new one. Those handlers swap the thumb
 * picture between default, hover, pressed and focused images unless NoThumbImageUsed is true.
 * Keyboard and wheel input step Value by LargeChange, page keys temporarily by a larger step, and
 * both are ignored while IsReadOnly is true.
 */
namespace Lanterex.Windows.Controls.Slider
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    using Lanterex.Windows.Controls.Primitives;

    /// <summary>A slider with a fader thumb and a track.</summary>
    [TemplatePart(Name = "PART_Thumb", Type = typeof(FaderThumb))]
    [TemplatePart(Name = "PART_Track", Type = typeof(Track))]
    [TemplatePart(Name = "PART_DecreaseRepeatBtn", Type = typeof(Track))]
    [TemplatePart(Name = "PART_IncreaseRepeatBtn", Type = typeof(Track))]
    public class TrackSlider : Slider
    {
        #region Fields

        /// <summary>
        /// The slider fader thumb.
        /// </summary>
        private FaderThumb _FaderThumb;

        /// <summary>
        /// The slider track.
        /// </summary>
        internal Track Track;

        /// <summary> Label Display Type Dependency Property </summary>
        public static readonly DependencyProperty LabelDisplayTypeProperty =
            DependencyProperty.Register(
                "LabelDisplayType",
                typeof(LabelDisplayType),
                typeof(TrackSlider),
                new UIPropertyMetadata(LabelDisplayType.EndCapsAndKeyValueMarkers, OnLabelDisplayTypeChanged));

        /// <summary> Lable Placement Dependency Property </summary>
        public static readonly DependencyProperty LablePlacementProperty =
            DependencyProperty.Register(
                "LablePlacement",
                typeof(LablePlacement),
                typeof(TrackSlider),
                new UIPropertyMetadata(LablePlacement.Both, OnLablePlacementPropertyChanged));

        /// <summary> Lable Suffix Dependency Property </summary>
        public static readonly DependencyProperty LableSuffixProperty =
            DependencyProperty.Register(
                "LableSuffix",
                typeof(string),
                typeof(TrackSlider),
                new UIPropertyMetadata(string.Empty, OnLableSuffixPropertyChanged));

        /// <summary> Small Tick Color Dependency Property </summary>
        public static readonly DependencyProperty SmallTickColorProperty =
            DependencyProperty.Register(
                "SmallTickColor",
                typeof(Color),
                typeof(TrackSlider),
                new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110), OnSmallTickColorPropertyChanged));

        /// <summary> Large Tick Color Dependency Property </summary>
        public static readonly DependencyProperty LargeTickColorProperty =
            DependencyProperty.Register(
                "LargeTickColor",
                typeof(Color),
                typeof(TrackSlider),
                new UIPropertyMetadata(Color.FromArgb(255, 110, 110, 110), OnLargeTickColorPropertyChanged));

        /// <summary> Min Max Foreground Dependency Property </summary>
        public static readonly DependencyProperty MinMaxForegroundProperty =
            DependencyProperty.Register(
                "MinMaxForeground",
                typeof(Brush),
                typeof(TrackSlider),
                new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnMinMaxForegroundPropertyChanged));

        /// <summary> Tick Value Foreground Dependency Property </summary>
        public static readonly DependencyProperty TickValueForegroundProperty =
            DependencyProperty.Register(
                "TickValueForeground",
                typeof(Brush),
                typeof(TrackSlider),
                new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)), OnTickValueForegroundPropertyChanged));

        /// <summary> KeyValue Shadow Color Dependency Property </summary>
        public static readonly DependencyProperty LargeTickShadowColorProperty =
            DependencyProperty.Register(
                "LargeTickShadowColor",
                typeof(Color),
                typeof(TrackSlider),
                new UIPropertyMetadata(Color.FromArgb(255, 239, 239, 239), LargeTickShadowColorPropertyChanged));

        /// <summary> Key Value Markers Dependency Property </summary>
        public static readonly DependencyProperty KeyValueMarkersProperty =
            DependencyProperty.Register(
                "KeyValueMarkers",
                typeof(DoubleCollection),
                typeof(TrackSlider),
                new UIPropertyMetadata(new DoubleCollection { 0 }, OnKeyValueMarkersProperty));

        /// <summary> KeyValue Length Dependency Property </summary>
        public static readonly DependencyProperty LargeTickWidthProperty =
            DependencyProperty.Register(
                "LargeTickWidth",
                typeof(int),
                typeof(TrackSlider),
                new UIPropertyMetadata(9, OnKeyValueTickSizePropertyChanged));

        /// <summary> Hide Small Ticks Dependency Property </summary>
        public static readonly DependencyProperty HideSmallTicksProperty =
            DependencyProperty.Register(
                "HideSmallTicks",
                typeof(bool),
                typeof(TrackSlider),
                new UIPropertyMetadata(true, OnHideSmallTicksPropertyChanged));

        /// <summary> Hide Medium Ticks Dependency Property </summary>
        public static readonly DependencyProperty HideMediumTicksProperty =
            DependencyProperty.Register(
                "HideMediumTicks",
                typeof(bool),
                typeof(TrackSlider),
                new UIPropertyMetadata(false, OnHideMediumTicksPropertyChanged));

        /// <summary> Min Label Dependency Property </summary>
        public static readonly DependencyProperty CustomMinLabelProperty =
            DependencyProperty.Register("CustomMinLabel", typeof(string), typeof(TrackSlider), new UIPropertyMetadata(string.Empty));

        /// <summary> Max Label Dependency Property </summary>
        public static readonly DependencyProperty CustomMaxLabelProperty =
            DependencyProperty.Register("CustomMaxLabel", typeof(string), typeof(TrackSlider), new UIPropertyMetadata(string.Empty));

        /// <summary> Use Custom Min Max Labels Dependency Property </summary>
        public static readonly DependencyProperty UseCustomMinMaxLabelsProperty =
            DependencyProperty.Register(
                "UseCustomMinMaxLabels",
                typeof(bool),
                typeof(TrackSlider),
                new UIPropertyMetadata(false, OnUseCustomMinMaxLabelsPropertyChanged));

        /// <summary>
        /// IsReadOnly Dependency Property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(TrackSlider),
                new UIPropertyMetadata(false));

        /// <summary>
        /// NoThumbImageUsed Dependency Property.
        /// </summary>
        public static readonly DependencyProperty NoThumbImageUsedProperty =
            DependencyProperty.Register(
                "NoThumbImageUsed",
                typeof(bool),
                typeof(TrackSlider),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// ThumbImageSource Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ThumbImageSourceProperty =
            DependencyProperty.Register(
                "ThumbImageSource",
                typeof(string),
                typeof(TrackSlider),
                new UIPropertyMetadata(string.Empty, OnThumbImageSourcePropertyChanged));

        /// <summary>
        /// TrackSliderThumbStyle Dependency Property.
        /// </summary>
        public static readonly DependencyProperty TrackSliderThumbStyleProperty =
            DependencyProperty.Register(
                "TrackSliderThumbStyle",
                typeof(Style),
                typeof(TrackSlider),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTrackSliderThumbStyleChanged));

        /// <summary>
        /// TrackSliderDecreaseRepeatBtnStyle Dependency Property.
        /// </summary>
        public static readonly DependencyProperty TrackSliderDecreaseRepeatBtnStyleProperty =
            DependencyProperty.Register(
                "TrackSliderDecreaseRepeatBtnStyle",
                typeof(Style),
                typeof(TrackSlider),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTrackSliderDecreaseRepeatBtnStyleChanged));

        /// <summary>
        /// TrackSliderIncreaseRepeatBtnStyle Dependency Property.
        /// </summary>
        public static readonly DependencyProperty TrackSliderIncreaseRepeatBtnStyleProperty =
            DependencyProperty.Register(
                "TrackSliderIncreaseRepeatBtnStyle",
                typeof(Style),
                typeof(TrackSlider),
                new FrameworkPropertyMetadata(
                null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTrackSliderIncreaseRepeatBtnStylePropertyChanged));

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="TrackSlider" /> class.
        /// </summary>
        static TrackSlider()
        {
            // Points the default style key at this type, so WPF looks up a theme style keyed by
            // TrackSlider instead of reusing the Slider one; that style's template must supply the
            // parts OnApplyTemplate looks for.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TrackSlider),
                new FrameworkPropertyMetadata(typeof(TrackSlider)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackSlider" /> class.
        /// </summary>
        public TrackSlider()
        {
            // Set as a local value, so it outranks any Orientation setter in a style; only a local
            // assignment or binding on the instance can change it.
            Orientation = Orientation.Vertical;
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Occurs when the slider thumb is initialized.
        /// </summary>
        internal event EventHandler ThumbInitialized;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the label display type.
        /// </summary>
        public LabelDisplayType LabelDisplayType
        {
            get
            {
                // Unboxes the stored enum; with nothing set this is the registered default,
                // EndCapsAndKeyValueMarkers.
                return (LabelDisplayType)GetValue(LabelDisplayTypeProperty);
            }

            set
            {
                // A value different from the current one runs OnLabelDisplayTypeChanged, which
                // calls RefreshLayout; assigning the same value again raises no callback.
                SetValue(LabelDisplayTypeProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LabelDisplayTypeProperty"/> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnLabelDisplayTypeChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the label placement.
        /// </summary>
        public LablePlacement LablePlacement
        {
            get
            {
                return (LablePlacement)GetValue(LablePlacementProperty);
            }

            set
            {
                // As with the display type, only a real change triggers RefreshLayout, here
                // through OnLablePlacementPropertyChanged.
                SetValue(LablePlacementProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LablePlacementProperty"/> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnLablePlacementPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the label suffix.
        /// </summary>
        public string LableSuffix
        {
            get
            {
                // The property is typed as string, so a null assigned from code comes back as null
                // rather than being replaced by the registered default.
                return (string)GetValue(LableSuffixProperty);
            }

            set
            {
                // A change re-runs layout through OnLableSuffixPropertyChanged.
                SetValue(LableSuffixProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LableSuffixProperty"/> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnLableSuffixPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the color of the small ticks.
        /// </summary>
        public Color SmallTickColor
        {
            get
            {
                return (Color)GetValue(SmallTickColorProperty);
            }

            set
            {
                // Color is a value type, so a change is detected whenever any channel differs, and
                // each such change calls RefreshLayout.
                SetValue(SmallTickColorProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="SmallTickColor"/> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnSmallTickColorPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the color of the large ticks.
        /// </summary>
        public Color LargeTickColor
        {
            get
            {
                return (Color)GetValue(LargeTickColorProperty);
            }

            set
            {
                // Works like SmallTickColor, with its own callback that also calls RefreshLayout.
                SetValue(LargeTickColorProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LargeTickColor" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnLargeTickColorPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the MinMax foreground.
        /// </summary>
        public Brush MinMaxForeground
        {
            get
            {
                return (Brush)GetValue(MinMaxForegroundProperty);
            }

            set
            {
                // Replacing the brush object runs RefreshLayout; changing a colour inside the same
                // brush instance is not a property change and does not.
                SetValue(MinMaxForegroundProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="MinMaxForeground" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnMinMaxForegroundPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the slider tick value foreground.
        /// </summary>
        public Brush TickValueForeground
        {
            get
            {
                return (Brush)GetValue(TickValueForegroundProperty);
            }

            set
            {
                // As with MinMaxForeground, only assigning a different brush instance triggers
                // RefreshLayout.
                SetValue(TickValueForegroundProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="TickValueForeground" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnTickValueForegroundPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the shadow color of the key value.
        /// </summary>
        public Color LargeTickShadowColor
        {
            get
            {
                return (Color)GetValue(LargeTickShadowColorProperty);
            }

            set
            {
                // Changes call LargeTickShadowColorPropertyChanged, which, like the other
                // handlers, only re-runs layout.
                SetValue(LargeTickShadowColorProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LargeTickShadowColorProperty" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void LargeTickShadowColorPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the slider key value markers.
        /// </summary>
        public DoubleCollection KeyValueMarkers
        {
            get
            {
                // Returns the stored collection itself, so adding or removing markers in place is
                // not a property change and does not call RefreshLayout; assigning a new
                // collection does.
                return (DoubleCollection)this.GetValue(KeyValueMarkersProperty);
            }

            set
            {
                SetValue(KeyValueMarkersProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="KeyValueMarkers" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnKeyValueMarkersProperty(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the key value tick size.
        /// </summary>
        public int LargeTickWidth
        {
            get
            {
                return (int)GetValue(LargeTickWidthProperty);
            }

            set
            {
                // Typed as int; a change re-runs layout through OnKeyValueTickSizePropertyChanged.
                SetValue(LargeTickWidthProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="LargeTickWidth" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnKeyValueTickSizePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the hide small ticks property.
        /// </summary>
        public bool HideSmallTicks
        {
            get
            {
                return (bool)this.GetValue(HideSmallTicksProperty);
            }

            set
            {
                // Registered default is true, while HideMediumTicks defaults to false; either
                // change calls RefreshLayout.
                SetValue(HideSmallTicksProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="HideSmallTicks" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnHideSmallTicksPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the hide medium ticks property.
        /// </summary>
        public bool HideMediumTicks
        {
            get
            {
                return (bool)this.GetValue(HideMediumTicksProperty);
            }

            set
            {
                SetValue(HideMediumTicksProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="HideMediumTicks" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnHideMediumTicksPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets the custom min label.
        /// </summary>
        public string CustomMinLabel
        {
            get
            {
                return (string)GetValue(CustomMinLabelProperty);
            }

            set
            {
                // No change callback is registered for this property or for CustomMaxLabel, so
                // setting either one does not call RefreshLayout; changing UseCustomMinMaxLabels
                // does.
                SetValue(CustomMinLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the custom max label.
        /// </summary>
        public string CustomMaxLabel
        {
            get
            {
                return (string)GetValue(CustomMaxLabelProperty);
            }

            set
            {
                SetValue(CustomMaxLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if the custom min or max label is used.
        /// </summary>
        public bool UseCustomMinMaxLabels
        {
            get
            {
                return (bool)GetValue(UseCustomMinMaxLabelsProperty);
            }

            set
            {
                // A change runs RefreshLayout through OnUseCustomMinMaxLabelsPropertyChanged.
                SetValue(UseCustomMinMaxLabelsProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="UseCustomMinMaxLabels" /> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnUseCustomMinMaxLabelsPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TrackSlider).RefreshLayout();
        }

        /// <summary>
        /// Gets or sets whether this slider is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                // OnPreviewKeyDown and OnMouseWheel return at once while this is true; no change
                // callback is registered, so nothing is redrawn when it flips.
                SetValue(IsReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether no thumb image is used.
        /// </summary>
        public bool NoThumbImageUsed
        {
            get
            {
                return (bool)this.GetValue(NoThumbImageUsedProperty);
            }

            set
            {
                // Binds two-way by default, so a binding on it receives the true that
                // UpdateThumbStyle writes when a custom thumb style leaves the thumb without an
                // image source. While true, the four thumb mouse handlers leave the thumb image
                // alone.
                SetValue(NoThumbImageUsedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the fader thumb image source.
        /// </summary>
        public string ThumbImageSource
        {
            get
            {
                return (string)GetValue(ThumbImageSourceProperty);
            }

            set
            {
                SetValue(ThumbImageSourceProperty, value);
            }
        }

        /// <summary>
        /// Handles the change of <see cref="ThumbImageSourceProperty"/> dependency property.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="args">The event args.</param>
        private static void OnThumbImageSourcePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// The Style to apply to the thumb.
        /// </summary>
        public Style TrackSliderThumbStyle
        {
            get { return (Style)GetValue(TrackSliderThumbStyleProperty); }
            // A change runs OnTrackSliderThumbStyleChanged, which applies the style only if the
            // thumb part already exists.
            set { SetValue(TrackSliderThumbStyleProperty, value); }
        }

        private static void OnTrackSliderThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast yields null for any other owner type, and the check below then skips the
            // update.
            TrackSlider slider = d as TrackSlider;
            if (slider != null)
            {
                slider.UpdateThumbStyle();
            }
        }

        /// <summary>
        /// Copies TrackSliderThumbStyle onto the template's thumb. It is called both on a style
        /// change and from UpdateSliderStyle, because before OnApplyTemplate FaderThumb is null and
        /// the first call does nothing.
        /// </summary>
        private void UpdateThumbStyle()
        {
            // A null style is never pushed, so clearing TrackSliderThumbStyle leaves the
            // previously applied style on the thumb.
            if (FaderThumb != null && TrackSliderThumbStyle != null)
            {
                FaderThumb.Style = TrackSliderThumbStyle;
                // Checked after the style is set, since the new style decides the thumb's image
                // source; when none remains, NoThumbImageUsed becomes true so the mouse handlers
                // stop writing images into the thumb. Nothing in this class sets it back to false.
                if (FaderThumb.ThumbImageSource == null)
                {
                    NoThumbImageUsed = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the TrackSliderDecreaseRepeatBtnStyle.
        /// </summary>
        public Style TrackSliderDecreaseRepeatBtnStyle
        {
            get { return (Style)GetValue(TrackSliderDecreaseRepeatBtnStyleProperty); }
            // A change runs OnTrackSliderDecreaseRepeatBtnStyleChanged, which forwards to
            // UpdateDecreaseRepeatBtnStyle.
            set { SetValue(TrackSliderDecreaseRepeatBtnStyleProperty, value); }
        }

        private static void OnTrackSliderDecreaseRepeatBtnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackSlider slider = d as TrackSlider;
            if (slider != null)
            {
                slider.UpdateDecreaseRepeatBtnStyle();
            }
        }

        /// <summary>
        /// Applies the decrease style to the Track's DecreaseRepeatButton; with no Track yet it
        /// does nothing and waits until OnApplyTemplate calls UpdateSliderStyle.
        /// </summary>
        private void UpdateDecreaseRepeatBtnStyle()
        {
            if (Track != null && TrackSliderDecreaseRepeatBtnStyle != null)
            {
                Track.DecreaseRepeatButton.Style = TrackSliderDecreaseRepeatBtnStyle;
            }
        }

        /// <summary>
        /// Gets or sets the TrackSliderIncreaseRepeatBtnStyle.
        /// </summary>
        public Style TrackSliderIncreaseRepeatBtnStyle
        {
            get { return (Style)GetValue(TrackSliderIncreaseRepeatBtnStyleProperty); }
            // A change runs OnTrackSliderIncreaseRepeatBtnStylePropertyChanged, which forwards to
            // UpdateIncreaseRepeatBtnStyle.
            set { SetValue(TrackSliderIncreaseRepeatBtnStyleProperty, value); }
        }

        private static void OnTrackSliderIncreaseRepeatBtnStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackSlider slider = d as TrackSlider;
            if (slider != null)
            {
                slider.UpdateIncreaseRepeatBtnStyle();
            }
        }

        /// <summary>
        /// Mirrors UpdateDecreaseRepeatBtnStyle for the IncreaseRepeatButton, with the same skip
        /// when the Track or the style is null.
        /// </summary>
        private void UpdateIncreaseRepeatBtnStyle()
        {
            if (Track != null && TrackSliderIncreaseRepeatBtnStyle != null)
            {
                Track.IncreaseRepeatButton.Style = TrackSliderIncreaseRepeatBtnStyle;
            }
        }

        /// <summary>
        /// The thumb taken from the template; the setter keeps the four mouse subscriptions on
        /// exactly one thumb at a time.
        /// </summary>
        internal FaderThumb FaderThumb
        {
            get
            {
                return this._FaderThumb;
            }
            set
            {
                // Unhooks the old thumb first, so reapplying the template neither leaves handlers
                // on a discarded thumb nor subscribes twice to the same one.
                if (this._FaderThumb != null)
                {
                    this._FaderThumb.MouseEnter -= FaderThumb_MouseEnter;
                    this._FaderThumb.MouseLeave -= FaderThumb_MouseLeave;
                    this._FaderThumb.PreviewMouseLeftButtonDown -= FaderThumb_PreviewMouseLeftButtonDown;
                    this._FaderThumb.PreviewMouseLeftButtonUp -= FaderThumb_PreviewMouseLeftButtonUp;
                }

                this._FaderThumb = value;

                // A template without a PART_Thumb of type FaderThumb gives null here, and then no
                // handlers are attached.
                if (this._FaderThumb != null)
                {
                    this._FaderThumb.MouseEnter += FaderThumb_MouseEnter;
                    this._FaderThumb.MouseLeave += FaderThumb_MouseLeave;
                    this._FaderThumb.PreviewMouseLeftButtonDown += FaderThumb_PreviewMouseLeftButtonDown;
                    this._FaderThumb.PreviewMouseLeftButtonUp += FaderThumb_PreviewMouseLeftButtonUp;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Handles the OnPreviewKeyDown event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Returns before any key is examined, leaving the event unhandled so it continues
            // along its route.
            if (IsReadOnly)
            {
                return;
            }

            switch (e.Key)
            {
                // Key.Prior is Page Up. LargeChange becomes Five_dB for this one step:
                // OnIncreaseLarge moves Value up by LargeChange, with RangeBase keeping Value
                // within Minimum and Maximum, and then LargeChange is set to One_dB. For a slider
                // at Value v, Page Up leaves Value at v plus Five_dB and LargeChange at One_dB,
                // whatever LargeChange held before the key.
                case Key.Prior:
                    this.LargeChange = DoubleGainSlider.Five_dB;
                    this.OnIncreaseLarge();
                    this.LargeChange = DoubleGainSlider.One_dB;
                    // Marking the event handled in the preview phase keeps the base slider's own
                    // key bindings from stepping the value a second time.
                    e.Handled = true;
                    break;
                // Key.Next is Page Down and follows the same pattern, stepping down by Five_dB and
                // then setting LargeChange to One_dB.
                case Key.Next:
                    this.LargeChange = DoubleGainSlider.Five_dB;
                    this.OnDecreaseLarge();
                    this.LargeChange = DoubleGainSlider.One_dB;
                    e.Handled = true;
                    break;
                // Arrow keys and both plus keys step by the current LargeChange rather than
                // SmallChange, so after any page key each press moves by One_dB.
                case Key.Up:
                case Key.Right:
                case Key.Add:
                case Key.OemPlus:
                    this.OnIncreaseLarge();
                    e.Handled = true;
                    break;
                // Down, Left and both minus keys mirror the increase group; any key not listed
                // falls through unhandled.
                case Key.Down:
                case Key.Left:
                case Key.Subtract:
                case Key.OemMinus:
                    this.OnDecreaseLarge();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or 
        /// internal processes (such as a rebuilding layout pass) call ApplyTemplate. 
        /// In simplest terms, this means the method is called just before a UI element 
        /// displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first, so the template's parts exist before they are
            // looked up.
            base.OnApplyTemplate();
            // The as-casts give null when a part is missing or of another type; the FaderThumb
            // setter moves the mouse handlers onto the new thumb.
            this.FaderThumb = this.GetTemplateChild("PART_Thumb") as FaderThumb;
            this.Track = this.GetTemplateChild("PART_Track") as Track;
            // Raised after both parts are assigned, so listeners can read FaderThumb and Track;
            // the null check skips it when nobody has subscribed.
            if (this.ThumbInitialized != null)
            {
                this.ThumbInitialized.Invoke(this, EventArgs.Empty);
            }
            // Pushes styles that were set before the template existed, since their change
            // callbacks found no parts at that time.
            UpdateSliderStyle();
        }

        /// <summary>
        /// Runs the three style updates in turn; each one skips itself when its part or its style
        /// is null.
        /// </summary>
        private void UpdateSliderStyle()
        {
            UpdateThumbStyle();
            UpdateIncreaseRepeatBtnStyle();
            UpdateDecreaseRepeatBtnStyle();
        }

        private void FaderThumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Skipped when NoThumbImageUsed is true, so a styled thumb without an image is never
            // given one here; the other three handlers use the same guard.
            if (!NoThumbImageUsed)
            {
                // On release the focused picture replaces the pressed one.
                this.FaderThumb.ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
            }
        }

        private void FaderThumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!NoThumbImageUsed)
            {
                // While the button is held, the thumb shows the mouse-down picture.
                this.FaderThumb.ThumbImage.Source = ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.MainThumb];
            }
        }

        /// <summary>
        /// When the pointer leaves, the thumb returns to the focused picture or the default
        /// picture, depending on where focus is.
        /// </summary>
        private void FaderThumb_MouseLeave(object sender, MouseEventArgs e)
        {
            // With keyboard focus inside the slider, the keyboard's focused element is used;
            // otherwise the logical focus recorded for this element's focus scope is asked.
            DependencyObject focusedElement = this.IsKeyboardFocusWithin ? Keyboard.FocusedElement as DependencyObject : FocusManager.GetFocusedElement(this) as DependencyObject;
            if (!NoThumbImageUsed)
            {
                // Compared by reference with the slider itself: if focus sits on the thumb or
                // another element inside, the default picture is shown, not the focused one.
                if (focusedElement == this)
                {
                    this.FaderThumb.ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
                }
                else
                {
                    this.FaderThumb.ThumbImage.Source = ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
                }
            }
        }

        private void FaderThumb_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!NoThumbImageUsed)
            {
                // Hovering always shows the mouse-over picture, whether or not the slider has
                // focus.
                this.FaderThumb.ThumbImage.Source = ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.MainThumb];
            }
        }

        /// <summary>
        /// Handles the OnMouseWheel event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Read-only sliders ignore the wheel and leave the event unhandled, so an enclosing
            // element can still scroll.
            if (IsReadOnly)
            {
                return;
            }

            // An event already handled by an inner element is left alone.
            if (!e.Handled)
            {
                // Only the sign of Delta counts: one notch or several in one event moves Value by
                // a single LargeChange, so Delta -120 and -240 both call OnDecreaseLarge once.
                if (e.Delta < 0)
                {
                    this.OnDecreaseLarge();
                }
                else if (0 < e.Delta)
                {
                    this.OnIncreaseLarge();
                }

                // Marked handled even when Delta is zero and nothing moved, so an enclosing scroll
                // container does not scroll as well.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Forces an immediate layout pass, then queues new measure, arrange and render passes so
        /// elements built from the changed properties are redrawn. Every change callback above
        /// funnels into this method, and it is protected virtual so a derived slider can add its
        /// own refresh steps.
        /// </summary>
        protected virtual void RefreshLayout()
        {
            this.UpdateLayout();
            this.InvalidateArrange();
            this.InvalidateMeasure();
            this.InvalidateVisual();
        }

        #endregion Methods
    }
}
