/*
 * A slider thumb that shows the owning slider's value as text and swaps its image for hover,
 * press, focus and rest, for a control with two sliders named PART_UpperSlider and
 * PART_LowerSlider. OnApplyTemplate takes the owning Slider from DataContext and finds the
 * template parts. It positions the text for the upper or lower slider and subscribes to the
 * slider's ValueChanged, which keeps ValueString and the text margin current. The mouse overrides
 * set the read-only IsMouseLeftButtonDown, whose change callback hides or restores the drop
 * shadow, and choose images from the shared ImagePaths bitmaps by slider name. The Loaded handler
 * does nothing unless OnApplyTemplate has already found a Slider.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using static System.Windows.DependencyProperty;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// Represents a user interface component that allows users to move the thumb to adjust themeselves to effect a slide action.
    /// </summary>
    [TemplatePart(Name = "PART_VerticalThumbImage", Type = typeof(System.Windows.Controls.Image))]
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(System.Windows.Controls.TextBlock))]
    [TemplatePart(Name = "PART_StackPanel", Type = typeof(System.Windows.Controls.StackPanel))]
    [TemplatePart(Name = "PART_ImageEffect", Type = typeof(System.Windows.Media.Effects.DropShadowEffect))]
    public class SoftThumb : System.Windows.Controls.Primitives.Thumb
    {
        #region Internal Fields
        
        // Template parts
        private System.Windows.Controls.TextBlock TextBlock;
        /// <summary>
        /// Image from the template whose Source the enter, leave and button-up handlers replace
        /// with a shared bitmap from ImagePaths.
        /// </summary>
        internal System.Windows.Controls.Image ThumbImage;
        /// <summary>
        /// Drop shadow from the template; the IsMouseLeftButtonDown callback hides it while the
        /// button is held and restores it on release.
        /// </summary>
        internal DropShadowEffect ShadowEffect;
        private System.Windows.Controls.StackPanel StackPanel;

        // Slider
        private System.Windows.Controls.Slider Slider;
        /// <summary>
        /// Keeps the ValueChanged delegate so a later OnApplyTemplate can unsubscribe it from the
        /// old slider before subscribing again; otherwise each template application would add
        /// another handler.
        /// </summary>
        private RoutedPropertyChangedEventHandler<double> SliderValueChangedHandler;
        /// <summary>
        /// Read-only property key; only code holding it, here the mouse overrides, can set
        /// IsMouseLeftButtonDown.
        /// </summary>
        internal static readonly DependencyPropertyKey IsMouseLeftButtonDownKey =
            RegisterReadOnly("IsMouseLeftButtonDown", typeof(bool), typeof(SoftThumb),
                             new UIPropertyMetadata(false, OnIsMouseLeftButtonDownPropertyChanged));
        #endregion Internal Fields


        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ThumbImageSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbImageSourceProperty =
            DependencyProperty.Register("ThumbImageSource", typeof(string), typeof(SoftThumb),
                                        new UIPropertyMetadata(string.Empty, OnThumbImageSourcePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="NoThumbImageUsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NoThumbImageUsedProperty =
            DependencyProperty.Register("NoThumbImageUsed", typeof(bool), typeof(SoftThumb),
                                        new FrameworkPropertyMetadata(
                                            false,
                                            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Identifies the <see cref="ValueString"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueStringProperty =
            DependencyProperty.Register("ValueString", typeof(string), typeof(SoftThumb),
                                        new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="LableSuffix"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LableSuffixProperty =
            DependencyProperty.Register("LableSuffix", typeof(string), typeof(SoftThumb),
                                        new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="MinMaxForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinMaxForegroundProperty =
            DependencyProperty.Register("MinMaxForeground", typeof (Brush), typeof (SoftThumb),
                                        new UIPropertyMetadata(new SolidColorBrush(Colors.Black),
                                            OnForegroundPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="TickValueForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TickValueForegroundProperty =
            DependencyProperty.Register("TickValueForeground", typeof(Brush), typeof(SoftThumb),
                                        new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50,0,0,0)),
                                            OnTickValueForegroundPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="IsMouseLeftButtonDown"/> read-only dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseLeftButtonDownProperty = IsMouseLeftButtonDownKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ThumbTextLeftMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbTextLeftMarginProperty =
            DependencyProperty.Register("ThumbTextLeftMargin", typeof(double), typeof(SoftThumb),
                                        new FrameworkPropertyMetadata(7.0,
                                            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        #endregion dependency properties

        /// <summary>
        /// Text margins used when a thumb image is shown and the slider is not at a zero bound; the
        /// left edge is 0, while the upper text sits 6.5 down and the lower text 10 up.
        /// </summary>
        private Thickness UpperSliderMargin = new Thickness(0, 6.5, 3, 0);
        private Thickness LowerSliderMargin = new Thickness(0, -10, 3, 0);

        /// <summary>
        /// Same top and right as the margins above, but with the left set from ThumbTextLeftMargin.
        /// Rebuilt in OnApplyTemplate and in Loaded because that property can change after
        /// construction; with the default 7 the upper one is (7, 6.5, 3, 0).
        /// </summary>
        private Thickness UpperSliderMarginZeroFix;
        private Thickness LowerSliderMarginZeroFix;

        private const double ShadowEffectBlurRadius = 9.0;
        private const double ShadowEffectOpacity = 0.7;

        /// <summary>
        /// Initializes a new instance of the SoftThumb class.
        /// </summary>
        public SoftThumb()
        {
            // Runs after the template is applied. It shows the slider's current value, unrounded
            // and formatted in the current culture, and rebuilds the zero margins with the latest
            // ThumbTextLeftMargin.
            this.Loaded += (s, e) =>
                {
                    if (Slider == null)
                        return;
                    ValueString = Slider.Value.ToString();
                    UpperSliderMarginZeroFix = new Thickness(ThumbTextLeftMargin, 6.5, 3, 0);
                    LowerSliderMarginZeroFix = new Thickness(ThumbTextLeftMargin, -10, 3, 0);

                };
        }

        #region Template

        /// <summary>
        /// Can run more than once, for example when the template changes. Each run re-reads the
        /// slider and the parts and moves the single ValueChanged subscription to the current
        /// slider.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Removes the handler from the previous slider first, so an old slider no longer
            // writes to this thumb.
            if (Slider != null && SliderValueChangedHandler != null)
                Slider.ValueChanged -= SliderValueChangedHandler;
            // The thumb expects its DataContext to be its owning Slider; any other DataContext
            // leaves Slider null, and the layout, event and image code below then skips its work.
            Slider = DataContext as System.Windows.Controls.Slider;
            StackPanel = GetTemplateChild("PART_StackPanel") as System.Windows.Controls.StackPanel;
            ThumbImage = GetTemplateChild("PART_VerticalThumbImage") as System.Windows.Controls.Image;
            TextBlock = GetTemplateChild("PART_TextBlock") as System.Windows.Controls.TextBlock;
            ShadowEffect = GetTemplateChild("PART_ImageEffect") as System.Windows.Media.Effects.DropShadowEffect;
            UpperSliderMarginZeroFix = new Thickness(ThumbTextLeftMargin, 6.5, 3, 0);
            LowerSliderMarginZeroFix = new Thickness(ThumbTextLeftMargin, -10, 3, 0);

            // Positioning needs all three of the panel, the slider and the text block; a template
            // missing any of them keeps its own layout.
            if (StackPanel != null && Slider != null && TextBlock != null)
            {
                // The slider's name decides the layout: the upper thumb's panel is lifted 10 units
                // on the canvas, while the lower thumb's stays at 0.
                if (Slider.Name == "PART_UpperSlider")
                {
                    StackPanel.SetValue(Canvas.TopProperty, -10.0);
                    // A maximum of 0 is the zero case for the upper slider. For example, with an
                    // image and ThumbTextLeftMargin 7 the margin is (7, 6.5, 3, 0) instead of (0,
                    // 6.5, 3, 0); without an image it is (7, -1, 0, 0).
                    if (Slider.Maximum == 0)
                    {
                        if (NoThumbImageUsed)
                            TextBlock.Margin = new Thickness(ThumbTextLeftMargin, -1, 0, 0);
                        else
                            TextBlock.Margin = UpperSliderMarginZeroFix;
                    }
                    else
                    {
                        if (NoThumbImageUsed)
                            TextBlock.Margin = new Thickness(ThumbTextLeftMargin, 0, 0, 0);
                        else
                            TextBlock.Margin = UpperSliderMargin;
                    }
                }
                else if (Slider.Name == "PART_LowerSlider")
                {
                    StackPanel.SetValue(Canvas.TopProperty, 0.0);
                    // For the lower slider the zero case is a minimum of 0; without an image both
                    // cases get (ThumbTextLeftMargin, 0, 0, 0).
                    if (Slider.Minimum == 0)
                    {
                        if (NoThumbImageUsed)
                            TextBlock.Margin = new Thickness(ThumbTextLeftMargin, 0, 0, 0);
                        else
                            TextBlock.Margin = LowerSliderMarginZeroFix;
                    }
                    else
                    {
                        if (NoThumbImageUsed)
                            TextBlock.Margin = new Thickness(ThumbTextLeftMargin, 0, 0, 0);
                        else
                            TextBlock.Margin = LowerSliderMargin;
                    }
                }
            }
            if (Slider != null)
            {
                // The lambda both subscribes and is stored in SliderValueChangedHandler in one
                // expression, which gives the unsubscribe step above the exact same delegate.
                Slider.ValueChanged += SliderValueChangedHandler = (s, e) =>
                    {
                        // At either bound the text is rounded to a whole number: a maximum of 99.6
                        // shows "100".
                        if (e.NewValue == Slider.Minimum || e.NewValue == Slider.Maximum)
                        {
                            ValueString = Math.Round(e.NewValue, 0).ToString();
                            // A bound equal to zero gets the left margin ThumbTextLeftMargin. Top,
                            // right and bottom are copied from the current margin, since Thickness
                            // is a struct and only its Left is being replaced.
                            if (e.NewValue == 0)
                            {
                                Thickness strippedMargin = new Thickness(TextBlock.Margin.Left,
                                                                         TextBlock.Margin.Top,
                                                                         TextBlock.Margin.Right,
                                                                         TextBlock.Margin.Bottom);
                                TextBlock.Margin = new Thickness(ThumbTextLeftMargin, strippedMargin.Top,
                                                                 strippedMargin.Right, strippedMargin.Bottom);
                            }
                            else
                            {
                                // A nonzero bound resets an indented text only: the left becomes 0
                                // when an image is shown, or ThumbTextLeftMargin without one; a
                                // margin whose left is already 0 or less is left as it is.
                                if (TextBlock.Margin.Left > 0)
                                {
                                    Thickness strippedMargin = new Thickness(TextBlock.Margin.Left, TextBlock.Margin.Top, TextBlock.Margin.Right, TextBlock.Margin.Bottom);
                                    if (NoThumbImageUsed)
                                        TextBlock.Margin = new Thickness(ThumbTextLeftMargin, strippedMargin.Top,
                                                                         strippedMargin.Right, strippedMargin.Bottom);
                                    else
                                        TextBlock.Margin = new Thickness(0, strippedMargin.Top, strippedMargin.Right, strippedMargin.Bottom);
                                }
                            }
                        }
                        else
                        {
                            // Between the bounds only the upper slider's margin is reset, to
                            // UpperSliderMargin with an image or (ThumbTextLeftMargin, 0, 0, 0)
                            // without one; the lower slider keeps the margin it last had.
                            if (Slider.Name == "PART_UpperSlider")
                            {
                                if (e.NewValue == Slider.Maximum)
                                {
                                    if (NoThumbImageUsed)
                                        TextBlock.Margin =
                                            new Thickness(ThumbTextLeftMargin, 0, 0, 30);
                                    else
                                        TextBlock.Margin = UpperSliderMarginZeroFix;
                                }
                                else
                                {
                                    if (NoThumbImageUsed)
                                        TextBlock.Margin =
                                            new Thickness(ThumbTextLeftMargin, 0, 0, 0);
                                    else
                                        TextBlock.Margin = UpperSliderMargin;
                                }
                            }


                            // With an image the value is rounded to two places and then formatted
                            // "00.0", which pads to two integer digits and rounds again to one
                            // decimal: 5.678 becomes 5.68 and shows "05.7". Without an image 5.678
                            // shows "5.68". Both use the current culture's decimal separator.
                            if (!NoThumbImageUsed)
                            {
                                ValueString = Math.Round(e.NewValue, 2).ToString("00.0");
                            }
                            else
                            {
                                ValueString = Math.Round(e.NewValue, 2).ToString();
                            }
                        }
                    };
            }
        }

        #endregion

        private static void OnThumbImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Called before the MouseLeftButtonDown event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // Set before the early return so the shadow hides even when the press does not land on
            // an Image.
            SetValue(IsMouseLeftButtonDownKey, true);

            // Works on the element actually clicked, not on ThumbImage, so the pressed bitmap
            // appears only when the press lands on an Image inside the thumb.
            Image tb = e.OriginalSource as Image; // Since these are template generated objects "Name" is not accessable so I matched them to Type

            if (tb == null || Slider == null)
                return;

            // Slider name picks the variant, TopRight for the upper slider and BottomRight for the
            // lower; any other name leaves the image unchanged.
            if (Slider.Name == "PART_UpperSlider")
                tb.Source = ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.TopRight];
            else if (Slider.Name == "PART_LowerSlider")
                tb.Source = ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.BottomRight];
        }

        /// <summary>
        /// Called before the MouseLeftButtonUp event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            // Cleared before the checks below, so the shadow comes back even if the image cannot
            // be swapped.
            SetValue(IsMouseLeftButtonDownKey, false);

            SoftThumb tb = e.Source as SoftThumb; // Since these are template generated objects "Name" is not accessable so I matched them to Type

            if (tb == null || Slider == null)
                return;

            // After release the thumb shows its focused image, whether or not it actually holds
            // focus.
            if (ThumbImage != null)
            {
                if (Slider.Name == "PART_UpperSlider")
                    ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.TopRight];
                else if (Slider.Name == "PART_LowerSlider")
                    ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.BottomRight];
            }
        }

        /// <summary>
        /// Called before the MouseEnter event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Hovering shows the mouse-over variant for this slider; the image is replaced only
            // when the event's Source is a SoftThumb and a slider was found.
            base.OnMouseEnter(e);

            SoftThumb tb = e.Source as SoftThumb; // Since these are template generated objects "Name" is not accessable so I matched them to Type

            if (tb == null || Slider == null)
                return;

            if (ThumbImage != null)
            {
                if (Slider.Name == "PART_UpperSlider")
                    ThumbImage.Source = ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.TopRight];
                else if (Slider.Name == "PART_LowerSlider")
                    ThumbImage.Source = ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.BottomRight];
            }
        }

        /// <summary>
        /// Called before the MouseLeave event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            SoftThumb tb = e.Source as SoftThumb; // Since these are template generated objects "Name" is not accessable so I matched them to Type

            if (tb == null || Slider == null)
                return;

            // Uses keyboard focus when it is inside this thumb, otherwise the logical focus of the
            // thumb's focus scope.
            DependencyObject focusedElement;
            if (IsKeyboardFocusWithin)
                focusedElement = Keyboard.FocusedElement as DependencyObject;
            else
                focusedElement = FocusManager.GetFocusedElement(this) as DependencyObject;

            if (ThumbImage != null)
            {
                if (Slider.Name == "PART_UpperSlider")
                {
                    // The focused image stays only when the thumb itself is the focused element;
                    // if focus is on a child or elsewhere, the resting image is restored.
                    if (focusedElement == this)
                        ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.TopRight];
                    else
                        ThumbImage.Source = ImagePaths.Instance.DefaultImages[ImagePaths.Default.TopRight];
                }
                else if (Slider.Name == "PART_LowerSlider")
                {
                    if (focusedElement == this)
                        ThumbImage.Source = ImagePaths.Instance.FocusedImages[ImagePaths.Focused.BottomRight];
                    else
                        ThumbImage.Source = ImagePaths.Instance.DefaultImages[ImagePaths.Default.BottomRight];
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A drag that enters the thumb with the button already held also hides the shadow.
            // This only sets the flag; clearing it is left to the button-up override.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                SetValue(IsMouseLeftButtonDownKey, true);
            }
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the string representing the image of the thumb.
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
        /// Gets or sets the bool that determines if the image is used.
        /// </summary>
        public bool NoThumbImageUsed
        {
            // Chooses between the image layout and the text-only layout: it picks which margins
            // are used and whether values are formatted with "00.0".
            get { return (bool)GetValue(NoThumbImageUsedProperty); }
            set { SetValue(NoThumbImageUsedProperty, value); }
        }


        /// <summary>
        /// Gets or sets the string representing the display of the thumb value.
        /// </summary>
        public string ValueString
        {
            get
            {
                return (string)GetValue(ValueStringProperty);
            }
            set
            {
                SetValue(ValueStringProperty, value);
            }
        }

        public string LableSuffix
        {
            get
            {
                return (string)GetValue(LableSuffixProperty);
            }
            set
            {
                SetValue(LableSuffixProperty, value);
            }
        }

        /// <summary>
        /// Forces a layout and render pass when MinMaxForeground changes, so elements that use the
        /// brush redraw at once.
        /// </summary>
        private static void OnForegroundPropertyChanged(DependencyObject d,
                                                        DependencyPropertyChangedEventArgs args)
        {
            SoftThumb tb = d as SoftThumb;
            tb.RefreshLayout();
        }

        /// <summary>
        /// Gets or sets a brush that describes the color of the min and max values and the thumb.
        /// This is a dependency property.
        /// </summary>
        public System.Windows.Media.Brush MinMaxForeground
        {
            get { return (System.Windows.Media.Brush)GetValue(MinMaxForegroundProperty); }
            set { SetValue(MinMaxForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the color of the ticks between the max and min values.
        /// This is a dependency property.
        /// </summary>
        public System.Windows.Media.Brush TickValueForeground
        {
            get { return (System.Windows.Media.Brush)GetValue(TickValueForegroundProperty); }
            set { SetValue(TickValueForegroundProperty, value); }
        }

        private static void OnTickValueForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            SoftThumb tb = d as SoftThumb;
            tb.RefreshLayout();
        }

        /// <summary>
        /// While the left button is down the shadow's blur and opacity are set to 0, and on release
        /// they return to 9 and 0.7; a template without PART_ImageEffect gets no change.
        /// </summary>
        private static void OnIsMouseLeftButtonDownPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            SoftThumb tb = d as SoftThumb;
            if (tb.ShadowEffect != null)
            {
                if (tb.IsMouseLeftButtonDown)
                {
                    tb.ShadowEffect.BlurRadius = 0.0;
                    tb.ShadowEffect.Opacity = 0.0;
                }
                else
                {
                    tb.ShadowEffect.BlurRadius = ShadowEffectBlurRadius;
                    tb.ShadowEffect.Opacity = ShadowEffectOpacity;
                }
            }
        }

        /// <summary>
        /// Gets the value indicating whether or not the left mouse button is currently depressed.
        /// This is a dependency property.
        /// </summary>
        public bool IsMouseLeftButtonDown
        {
            get { return (bool)GetValue(IsMouseLeftButtonDownProperty); }
        }

        /// <summary>
        /// Gets or sets the left margin of the thumb text.
        /// This is a dependency property.
        /// </summary>
        public double ThumbTextLeftMargin
        {
            // Left indent of the text in the zero-bound and no-image layouts, 7 by default; the
            // zero-bound margins read it when they are rebuilt in OnApplyTemplate and Loaded.
            get { return (double)GetValue(ThumbTextLeftMarginProperty); }
            set { SetValue(ThumbTextLeftMarginProperty, value); }
        }
        #endregion Public Properties


        /// <summary>
        /// UpdateLayout runs any pending layout synchronously, and the three invalidations then
        /// queue a fresh measure, arrange and render for the next layout pass.
        /// </summary>
        private void RefreshLayout()
        {
            UpdateLayout();
            InvalidateArrange();
            InvalidateMeasure();
            InvalidateVisual();
        }
    }
}
