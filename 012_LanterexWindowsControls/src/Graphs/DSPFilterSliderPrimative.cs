/*
 * Keeps two views of one filter frequency in step. One view is the normalized slider position:
 * SliderValue, bounded by SliderMinValue and SliderMaxValue. The other is the physical frequency:
 * FrequencyValue, bounded by FrequencyMin and FrequencyMax. A normalized change is converted by
 * CurveFilterCalculator.ConvertFrequencyNormalizedToPhysical, clamped and written to
 * FrequencyValue, while any frequency change is converted back by
 * ConvertFrequencyPhysicalToNormalized and rewrites all three slider properties. Each side's
 * callback sets the other side, and WPF raises a property-changed callback only when a value
 * really changes, so the exchange stops once a set leaves a value as it was. OnApplyTemplate
 * captures PART_Thumb and hooks its drag and mouse events to lock the handle and to update the
 * frequency live.
 */
using Lanterex.Windows.Controls.Graphs.CurveCalculator;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.Graphs
{
    // ThumbControls for Filter Sliders

    [TemplatePart(Name = "PART_Thumb", Type = typeof(DSPFilterThumb))]
    internal class DSPFilterSliderPrimative : System.Windows.Controls.Slider
    {
        /// <summary>
        /// Set only through the Thumb property from OnApplyTemplate; it stays null when the
        /// template has no PART_Thumb of type DSPFilterThumb, so each use below checks it first.
        /// </summary>
        private DSPFilterThumb _Thumb;

        /// <summary>
        /// All of these are registered in the static constructor; every one except FrequencyMin and
        /// FrequencyMax binds two-way by default, so the control's own recalculations flow back to
        /// bound sources.
        /// </summary>
        public static readonly DependencyProperty ThumbStyleProperty;
        public static readonly DependencyProperty IsSelectedProperty;
        public static readonly DependencyProperty ThumbIndexProperty;
        public static readonly DependencyProperty IsBypassedProperty;
        public static readonly DependencyProperty IsThumbFreezedProperty;
        /// <summary>
        /// The physical frequency; its callback recomputes the normalized slider properties from
        /// the frequency side.
        /// </summary>
        public static readonly DependencyProperty FrequencyValueProperty;
        /// <summary>
        /// SliderValue and both slider bounds share OnSliderValueChanged, so changing a bound also
        /// recomputes FrequencyValue from the current SliderValue.
        /// </summary>
        public static readonly DependencyProperty SliderValueProperty;
        public static readonly DependencyProperty SliderMinValueProperty;
        public static readonly DependencyProperty SliderMaxValueProperty;
        /// <summary>
        /// Optional physical bounds; OnSliderValueChanged treats 0 as no bound, while
        /// Thumb_MouseMove treats only a FrequencyMax of 0 as no bound.
        /// </summary>
        public static readonly DependencyProperty FrequencyMinProperty;
        public static readonly DependencyProperty FrequencyMaxProperty;

        static DSPFilterSliderPrimative()
        {
            // A change of style is pushed to the thumb part by UpdateStyle.
            ThumbStyleProperty = DependencyProperty.Register(
                "ThumbStyle",
                typeof(Style),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnThumbStyleValueChanged));

            IsSelectedProperty = DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            ThumbIndexProperty = DependencyProperty.Register(
                "ThumbIndex",
                typeof(string),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            IsBypassedProperty = DependencyProperty.Register(
                "IsBypassed",
                typeof(bool),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            IsThumbFreezedProperty = DependencyProperty.Register(
                "IsThumbFreezed",
                typeof(bool),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            FrequencyValueProperty = DependencyProperty.Register(
                "FrequencyValue",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFrequencyValueChanged));

            SliderValueProperty = DependencyProperty.Register(
                "SliderValue",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSliderValueChanged));

            SliderMinValueProperty = DependencyProperty.Register(
                "SliderMinValue",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSliderValueChanged));

            SliderMaxValueProperty = DependencyProperty.Register(
                "SliderMaxValue",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSliderValueChanged));

            FrequencyMinProperty = DependencyProperty.Register(
                "FrequencyMin",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.None, OnFrequencyMinValueChanged));

            FrequencyMaxProperty = DependencyProperty.Register(
                "FrequencyMax",
                typeof(double),
                typeof(DSPFilterSliderPrimative),
                new FrameworkPropertyMetadata(0D, FrameworkPropertyMetadataOptions.None, OnFrequencyMaxValueChanged));

            // Makes WPF look up the default style by this type rather than by Slider, so a theme
            // style keyed to this control supplies the template that holds PART_Thumb.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterSliderPrimative), new FrameworkPropertyMetadata(typeof(DSPFilterSliderPrimative)));
        }

        protected DSPFilterThumb Thumb
        {
            get { return _Thumb; }
            // Moves the MouseMove and DragStarted handlers from the old part to the new one, so
            // reapplying a template never leaves handlers on a discarded thumb and never hooks the
            // same thumb twice.
            set
            {
                if (_Thumb != null)
                {
                    _Thumb.MouseMove -= Thumb_MouseMove;
                    _Thumb.DragStarted -= _Thumb_DragStarted;
                }

                _Thumb = value;

                if (_Thumb != null)
                {
                    _Thumb.MouseMove += Thumb_MouseMove;
                    _Thumb.DragStarted += _Thumb_DragStarted;
                }
            }
        }

        private void _Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // This local hides the Thumb property; it is the thumb that raised the event.
            DSPFilterThumb Thumb = sender as DSPFilterThumb;

            // The handle is locked by cancelling each drag as soon as it starts while
            // IsThumbFreezed is true; clearing the flag lets the next drag go ahead.
            if (IsThumbFreezed)
            {
                Thumb.CancelDrag();
            }
        }

        // Properties

        public Style ThumbStyle
        {
            set
            {
                SetValue(ThumbStyleProperty, value);
            }
            get
            {
                return (Style)GetValue(ThumbStyleProperty);
            }
        }

        public bool IsSelected
        {
            set
            {
                SetValue(IsSelectedProperty, value);
            }
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
        }

        public string ThumbIndex
        {
            set
            {
                SetValue(ThumbIndexProperty, value);
            }
            get
            {
                return (string)GetValue(ThumbIndexProperty);
            }
        }

        public bool IsBypassed
        {
            set
            {
                SetValue(IsBypassedProperty, value);
            }
            get
            {
                return (bool)GetValue(IsBypassedProperty);
            }
        }

        public bool IsThumbFreezed
        {
            set
            {
                SetValue(IsThumbFreezedProperty, value);
            }
            get
            {
                return (bool)GetValue(IsThumbFreezedProperty);
            }
        }

        public double FrequencyValue
        {
            set
            {
                SetValue(FrequencyValueProperty, value);
            }
            get
            {
                return (double)GetValue(FrequencyValueProperty);
            }
        }

        public double SliderValue
        {
            set
            {
                SetValue(SliderValueProperty, value);
            }
            get
            {
                return (double)GetValue(SliderValueProperty);
            }
        }

        public double SliderMinValue
        {
            set
            {
                SetValue(SliderMinValueProperty, value);
            }
            get
            {
                return (double)GetValue(SliderMinValueProperty);
            }
        }

        public double SliderMaxValue
        {
            get
            {
                return (double)GetValue(SliderMaxValueProperty);
            }
            set
            {
                SetValue(SliderMaxValueProperty, value);
            }
        }

        public double FrequencyMin
        {
            get
            {
                return (double)GetValue(FrequencyMinProperty);
            }
            set
            {
                SetValue(FrequencyMinProperty, value);
            }
        }

        public double FrequencyMax
        {
            get
            {
                return (double)GetValue(FrequencyMaxProperty);
            }
            set
            {
                SetValue(FrequencyMaxProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast yields null if the part is missing or of another type, and the setter
            // then only detaches the old thumb. ThumbStyle is applied to the captured thumb here
            // as well as from the ThumbStyle change callback.
            Thumb = GetTemplateChild("PART_Thumb") as DSPFilterThumb;
            UpdateStyle();
        }

        private void Thumb_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Control has focus and the mouse button is pressed

            if (Thumb != null && Thumb.IsDragging)
            {
                // Runs on each mouse move while the thumb is dragging and recomputes
                // FrequencyValue from the current SliderValue.
                double FreqVal = CurveFilterCalculator.ConvertFrequencyNormalizedToPhysical(SliderValue);

                // The lower bound applies here even when it is 0; a FrequencyMax of 0 means no
                // upper bound. For example, with FrequencyMin 20 and FrequencyMax 20000, a
                // converted 25000 gives Max(20, 25000) = 25000 and then Min(20000, 25000) = 20000.
                FreqVal = Math.Max(FrequencyMin, FreqVal);
                FrequencyValue = FrequencyMax != 0 ? Math.Min(FrequencyMax, FreqVal) : FreqVal;
            }
        }

        private static void OnSliderValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callbacks are static, so the sender is cast back to the control, and any other
            // object is ignored.
            var target = d as DSPFilterSliderPrimative;
            if (target != null)
            {
                // Whichever of the three slider properties changed, the current SliderValue is
                // always the one converted.
                double FreqVal = CurveFilterCalculator.ConvertFrequencyNormalizedToPhysical(target.SliderValue);

                // Need to bound for panned controls

                if (target.FrequencyMin != 0)
                {
                    // A FrequencyMin of 0 means no lower bound. For example, with FrequencyMin 20,
                    // a converted 15 becomes 20; with 0 it stays 15.
                    FreqVal = Math.Max(target.FrequencyMin, FreqVal);
                }

                // A FrequencyMax of 0 means no upper bound, so the converted value is written
                // unclamped; otherwise it is capped. Writing FrequencyValue fires
                // OnFrequencyValueChanged, which converts back to the slider side.
                if (target.FrequencyMax != 0)
                {
                    target.FrequencyValue = Math.Min(target.FrequencyMax, FreqVal);
                }
                else
                {
                    target.FrequencyValue = FreqVal;
                }
            }
        }

        // These need to signal the normalized slider value to change

        static private void OnFrequencyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // FrequencyValue, FrequencyMin and FrequencyMax all take this one path, so the slider
            // range and position are always rebuilt together.
            HandleValueChange(d);
        }

        private static void OnFrequencyMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleValueChange(d);
        }

        private static void OnFrequencyMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HandleValueChange(d);
        }

        private static void OnThumbStyleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as DSPFilterSliderPrimative;
            if (target != null)
            {
                target.UpdateStyle();
            }
        }

        // Change Helpers

        private static void HandleValueChange(DependencyObject d)
        {
            var target = d as DSPFilterSliderPrimative;
            if (target != null)
            {
                // Nothing happens when the object is not this control type.
                target.UpdateFrequency();
            }
        }

        private void UpdateFrequency()
        {
            // The order is maximum, minimum, then position. Each of the first two sets fires
            // OnSliderValueChanged when its value changes, and that callback rereads SliderValue,
            // which still holds the old position until the last line. Reordering these lines
            // changes which position those intermediate callbacks convert.
            SliderMaxValue = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(FrequencyMax);
            SliderMinValue = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(FrequencyMin);

            SliderValue = CurveFilterCalculator.ConvertFrequencyPhysicalToNormalized(FrequencyValue);
        }

        private void UpdateStyle()
        {
            // Nothing is done when no thumb has been captured or the style is null, so clearing
            // ThumbStyle leaves the last applied style on the thumb.
            if (Thumb != null && ThumbStyle != null)
            {
                Thumb.Style = ThumbStyle;
            }
        }
    }
}
