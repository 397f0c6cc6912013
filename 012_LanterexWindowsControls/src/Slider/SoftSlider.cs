/*
 * Extends the WPF Slider so its thumb swaps images as the pointer enters, leaves, presses and
 * releases it, and so keys step the value by briefly swapped SmallChange and LargeChange amounts.
 * OnApplyTemplate fetches the thumb part and hands it to the SoftThumb property. That property
 * moves the four mouse handlers from any old thumb to the new one. The handlers pick top or bottom
 * image sets by comparing the control's Name with UpperSliderName. The thumb style and the
 * template can arrive in either order, so both paths call UpdateThumbStyle, which applies the
 * style only once a thumb exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ImagePaths = Lanterex.Windows.Controls.Slider.ImagePaths;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// The template should hold a SoftThumb named PART_Thumb. Without one, SoftThumb stays null and
    /// neither image swapping nor thumb styling happens.
    /// </summary>
    [TemplatePart(Name = ThumbName, Type = typeof(SoftThumb))]
    internal class SoftSlider : System.Windows.Controls.Slider
    {
        #region Fields

        /// <summary>
        /// This is the backing field for SoftThumb. Assign it only through the property, so the
        /// mouse handlers stay attached to exactly one thumb.
        /// </summary>
        private SoftThumb _SoftThumb;

        internal const string ThumbName = "PART_Thumb";
        internal const string LowerSliderName = "PART_LowerSlider";
        /// <summary>
        /// The mouse handlers compare the control's Name with this value. Only a slider with this
        /// exact name gets the TopRight images; every other name, empty included, gets BottomRight.
        /// </summary>
        internal const string UpperSliderName = "PART_UpperSlider";

        public static readonly DependencyProperty LableSuffixProperty;
        public static readonly DependencyProperty ThumbImageSourceProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly DependencyProperty NoThumbImageUsedProperty;
        public static readonly DependencyProperty SoftSliderSliderThumbStyleProperty;

        #endregion

        #region Constructors

        static SoftSlider()
        {
            LableSuffixProperty = DependencyProperty.Register("LableSuffix", typeof (string), typeof (SoftSlider), new UIPropertyMetadata(string.Empty));
            ThumbImageSourceProperty = DependencyProperty.Register("ThumbImageSource", typeof(string), typeof(SoftSlider), new UIPropertyMetadata(string.Empty, OnThumbImageSourcePropertyChanged));
            IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SoftSlider), new UIPropertyMetadata(false));
            // Two-way by default, so a binding on NoThumbImageUsed without an explicit Mode writes
            // back to its source.
            NoThumbImageUsedProperty = DependencyProperty.Register("NoThumbImageUsed", typeof(bool), typeof(SoftSlider), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            SoftSliderSliderThumbStyleProperty = DependencyProperty.Register("SoftSliderSliderThumbStyle", typeof(Style), typeof(SoftSlider), new FrameworkPropertyMetadata(default(Style), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSoftSliderSliderThumbStyleChanged));

            // Makes WPF look up the default style keyed by SoftSlider rather than Slider, so the
            // template comes from that style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SoftSlider), new FrameworkPropertyMetadata(typeof(SoftSlider)));
        }

        #endregion

        #region Event Handlers
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast yields null when the part is missing or of another type. The setter then
            // only detaches handlers from the previous thumb.
            SoftThumb = GetTemplateChild(ThumbName) as SoftThumb;

            // Raised after the new thumb is stored, so subscribers can read SoftThumb. It fires on
            // every template application, even when the thumb is null.
            if (ThumbInitialized != null)
                ThumbInitialized(this, EventArgs.Empty);

            // A style set before the template existed found no thumb in UpdateThumbStyle, so it is
            // applied here.
            UpdateThumbStyle();
        }

        internal SoftThumb SoftThumb
        {
            get { return _SoftThumb; }
            set
            {
                // Unhooking first means a re-applied template never leaves the old thumb driving
                // this control's images, and never subscribes the handlers twice.
                if (_SoftThumb != null)
                {
                    _SoftThumb.MouseEnter -= SoftThumb_MouseEnter;
                    _SoftThumb.MouseLeave -= SoftThumb_MouseLeave;

                    _SoftThumb.PreviewMouseLeftButtonDown -= SoftThumb_PreviewMouseLeftButtonDown;
                    _SoftThumb.PreviewMouseLeftButtonUp -= SoftThumb_PreviewMouseLeftButtonUp;
                }

                _SoftThumb = value;

                if (_SoftThumb != null)
                {
                    _SoftThumb.MouseEnter += SoftThumb_MouseEnter;
                    _SoftThumb.MouseLeave += SoftThumb_MouseLeave;

                    _SoftThumb.PreviewMouseLeftButtonDown += SoftThumb_PreviewMouseLeftButtonDown;
                    _SoftThumb.PreviewMouseLeftButtonUp += SoftThumb_PreviewMouseLeftButtonUp;
                }
            }
        }

        private void SoftThumb_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Releasing the button always shows the focused image, whether or not the pointer is
            // still over the thumb.
            if (!NoThumbImageUsed)
            {
                if (Name == UpperSliderName)
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.TopRight];
                }
                else
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.BottomRight];
                }
            }
        }

        private void SoftThumb_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // As a tunnelling preview handler, this runs before the thumb's own bubbling
            // MouseLeftButtonDown handling.
            if (!NoThumbImageUsed)
            {
                if (Name == UpperSliderName)
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.TopRight];
                }
                else
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseDownImages[ImagePaths.MouseDown.BottomRight];
                }
            }
        }

        private void SoftThumb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // With keyboard focus inside the slider, the real focused element is used; otherwise
            // it is the element holding logical focus in this focus scope. Only the slider itself
            // counts as focused below. If focus rests on the thumb or another child, the reference
            // test fails and the default image is shown.
            var originatingElement = IsKeyboardFocusWithin ? Keyboard.FocusedElement as DependencyObject : FocusManager.GetFocusedElement(this) as DependencyObject;

            if (!NoThumbImageUsed)
            {
                if (Name == UpperSliderName)
                {
                    if (originatingElement == this)
                    {
                        SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.TopRight];
                    }
                    else
                    {
                        SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.TopRight];
                    }
                }
                else
                {
                    if (originatingElement == this)
                    {
                        SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.FocusedImages[ImagePaths.Focused.BottomRight];
                    }
                    else
                    {
                        SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.DefaultImages[ImagePaths.Default.BottomRight];
                    }
                }
            }
        }

        private void SoftThumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover shows the mouse-over image for the matching half, overriding any focused or
            // default image.
            if (!NoThumbImageUsed)
            {
                if (Name == UpperSliderName)
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.TopRight];
                }
                else
                {
                    SoftThumb.ThumbImage.Source = (ImageSource)ImagePaths.Instance.MouseOverImages[ImagePaths.MouseOver.BottomRight];
                }
            }
        }

        /// <summary>
        /// The Page, arrow and plus/minus keys all honour IsReadOnly, which leaves the value as it
        /// is. Each step briefly swaps SmallChange or LargeChange, calls the base
        /// step method, then sets the property to One_dB. After any such key the property therefore
        /// holds One_dB, not its earlier value.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Read-only: the arrow and plus/minus keys take no step, and the arrows are still marked
            // handled, as the Page keys are, so the base Slider does not step either.
            if (IsReadOnly && e.Key != Key.Prior && e.Key != Key.Next)
            {
                e.Handled = e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Down;
                return;
            }

            switch (e.Key)
            {
                case Key.Prior:
                    {
                        if (!IsReadOnly)
                        {
                            // Page Up steps by Five_dB. Because LargeChange is left at One_dB
                            // afterwards, a later plain arrow key steps by One_dB.
                            LargeChange = DoubleGainSlider.Five_dB;
                            OnIncreaseLarge();
                            LargeChange = DoubleGainSlider.One_dB;
                        }

                        // Handled is set even when the slider is read-only, so the key goes no
                        // further along its route.
                        e.Handled = true;
                    }
                    break;

                case Key.Next:
                    {
                        if (!IsReadOnly)
                        {
                            LargeChange = DoubleGainSlider.Five_dB;
                            OnDecreaseLarge();
                            LargeChange = DoubleGainSlider.One_dB;
                        }

                        e.Handled = true;
                    }
                    break;

                case Key.Add:       // fall-through on purpose <--- numeric keypad +
                case Key.OemPlus:
                    {
                        // Plus keys always take the fine Point_ZeroOne_dB step. Handled is not
                        // set, so the key keeps routing to later handlers.
                        SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                        OnIncreaseSmall();
                        SmallChange = DoubleGainSlider.One_dB;
                    }
                    break;

                case Key.Up:    // fall-through on purpose
                case Key.Right:
                    {
                        // For example, Shift+Up steps up by Point_ZeroOne_dB. Up alone calls
                        // OnIncreaseLarge with whatever LargeChange holds, which is One_dB once a
                        // Page key has run.
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                            OnIncreaseSmall();
                            SmallChange = DoubleGainSlider.One_dB;
                        }
                        else
                        {
                            OnIncreaseLarge();
                        }

                        e.Handled = true;
                    }
                    break;

                case Key.Subtract:  // fall-through on purpose --> numeric keypad -
                case Key.OemMinus:
                    {
                        // Mirrors the plus keys: a fine downward step, with the key left
                        // unhandled.
                        SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                        OnDecreaseSmall();
                        SmallChange = DoubleGainSlider.One_dB;
                    }
                    break;

                case Key.Left:      // fall-through on purpose
                case Key.Down:
                    {
                        // Left and Down mirror Up and Right in the decreasing direction, with
                        // Shift choosing the fine step.
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            SmallChange = DoubleGainSlider.Point_ZeroOne_dB;
                            OnDecreaseSmall();
                            SmallChange = DoubleGainSlider.One_dB;
                        }
                        else
                        {
                            OnDecreaseLarge();
                        }

                        e.Handled = true;
                    }
                    break;

                case Key.End:       // fall-through on purpose
                case Key.Home:
                    {
                        // Home and End return without setting Handled, so they reach other
                        // handlers.
                        return;
                    }
            }
        }

        #endregion Event Handlers

        #region Public Properties

        public string LableSuffix
        {
            get { return (string) GetValue(LableSuffixProperty); }
            set { SetValue(LableSuffixProperty, value); }
        }
		
		public string ThumbImageSource
        {
            get { return (string) GetValue(ThumbImageSourceProperty); }
            set { SetValue(ThumbImageSourceProperty, value); }
        }

        private static void OnThumbImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        public bool IsReadOnly
        {
            get { return (bool) GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool NoThumbImageUsed
        {
            get { return (bool) GetValue(NoThumbImageUsedProperty); }
            set { SetValue(NoThumbImageUsedProperty, value); }
        }

        public Style SoftSliderSliderThumbStyle
        {
            get { return (Style)GetValue(SoftSliderSliderThumbStyleProperty); }
            set { SetValue(SoftSliderSliderThumbStyleProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes. If no thumb exists yet,
        /// OnApplyTemplate applies the style later.
        /// </summary>
        private static void OnSoftSliderSliderThumbStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = d as SoftSlider;

            if (self != null)
                self.UpdateThumbStyle();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Owners can hook the thumb here after each template application; see OnApplyTemplate for
        /// the order.
        /// </summary>
        internal event EventHandler ThumbInitialized;

        #endregion

        #region Private Methods

        /// <summary>
        /// A null style is ignored, so clearing SoftSliderSliderThumbStyle keeps whatever style the
        /// thumb already has.
        /// </summary>
        private void UpdateThumbStyle()
        {
            if (SoftThumb != null && SoftSliderSliderThumbStyle != null)
                SoftThumb.Style = SoftSliderSliderThumbStyle;
        }
        /// <summary>
        /// Forces a synchronous layout pass, then marks measure, arrange and render as dirty so
        /// another pass follows.
        /// </summary>
        private void RefreshLayout()
        {
            UpdateLayout();
            InvalidateArrange();
            InvalidateMeasure();
            InvalidateVisual();
        }

        #endregion
    }
}
