using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using static System.Windows.DependencyProperty;

namespace Lanterex.Windows.Controls.Slider
{
    /// <summary>
    /// Represents a user interface component that allows users to move the thumb to effect a vertical slide (or fade) action.
    /// </summary>
    [TemplatePart(Name = "VerticalThumbImage", Type = typeof(System.Windows.Controls.Image))]
    [TemplatePart(Name = "PART_ImageEffect", Type = typeof(System.Windows.Media.Effects.DropShadowEffect))]
    public class FaderThumb : System.Windows.Controls.Primitives.Thumb
    {
        #region Internal Fields

        internal System.Windows.Controls.Image ThumbImage;
        internal DropShadowEffect ShadowEffect;

        internal static readonly DependencyPropertyKey IsMouseLeftButtonDownKey =
            RegisterReadOnly("IsMouseLeftButtonDown", typeof(bool), typeof(FaderThumb),
                             new UIPropertyMetadata(false, OnIsMouseLeftButtonDownPropertyChanged));
        #endregion Internal Fields

        /// <summary>
        /// Identifies the <see cref="IsMouseLeftButtonDown"/> read-only dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseLeftButtonDownProperty = IsMouseLeftButtonDownKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ThumbImageSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbImageSourceProperty =
            DependencyProperty.Register("ThumbImageSource", typeof(string), typeof(FaderThumb),
                                        new UIPropertyMetadata(string.Empty, OnThumbImageSourcePropertyChanged ));

        private const double ShadowEffectBlurRadius = 9.0;
        private const double ShadowEffectOpacity = 0.7;

        /// <summary>
        /// Initializes a new instance of the FaderThumb class.
        /// </summary>
        public FaderThumb()
        {
        }

        private static void OnIsMouseLeftButtonDownPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            FaderThumb tb = d as FaderThumb;
            if (tb == null) return;
            if (tb.ShadowEffect == null) return;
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

        #region Public Properties

        /// <summary>
        /// Gets the value indicating whether or not the left mouse button is currently depressed.
        /// </summary>
        public bool IsMouseLeftButtonDown
        {
            get { return (bool)GetValue(IsMouseLeftButtonDownProperty); }
        }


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

        private static void OnThumbImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }


        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Called before the MouseLeftButtonDown event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            SetValue(IsMouseLeftButtonDownKey, true);
        }

        /// <summary>
        /// Called before the MouseLeftButtonUp event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            SetValue(IsMouseLeftButtonDownKey, false);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ThumbImage = GetTemplateChild("VerticalThumbImage") as System.Windows.Controls.Image;
            ShadowEffect = GetTemplateChild("PART_ImageEffect") as System.Windows.Media.Effects.DropShadowEffect;
        }
        #endregion
    }
}
