/*
 * Adds progress-bar state to the busy overlay as WPF dependency properties, so templates, styles
 * and bindings can read and set them. The static constructor registers each property once for the
 * type, with its default value. It then repoints the default style key at this class. Each public
 * property only wraps GetValue and SetValue, so the stored value and the CLR view always match.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace Lanterex.Windows.Controls
{
    public class BusyProgressIndicator : BusyIndicator
    {
        /// <summary>
        /// These identifiers are assigned only in the static constructor, which the runtime runs
        /// before any instance exists, so GetValue and SetValue never see them null.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty ProgressTextOrientationProperty;
        public static readonly DependencyProperty ProgressDescriptionProperty;
        public static readonly DependencyProperty FooterContentStyleProperty;


        /// <summary>
        /// XAML creates elements through a public parameterless constructor, so this one must stay
        /// even though it does nothing.
        /// </summary>
        public BusyProgressIndicator()
        {
        }


        static BusyProgressIndicator()
        {
            // Defaults are Minimum 0, Maximum 100 and Value 10, so a fresh instance reports 10
            // within a range of 0 to 100 until a caller sets them.
            MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(BusyProgressIndicator), new UIPropertyMetadata(0.0, OnMinimumPropertyChanged));
            MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(BusyProgressIndicator), new UIPropertyMetadata(100.0, OnMaximumPropertyChanged));
            ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(BusyProgressIndicator), new UIPropertyMetadata(10.0, OnValuePropertyChanged));
            ProgressTextOrientationProperty = DependencyProperty.Register(nameof(ProgressTextOrientation), typeof(Orientation), typeof(BusyProgressIndicator), new UIPropertyMetadata(Orientation.Vertical, OnProgressTextOrientationPropertyChanged));
            // The default is an empty string rather than null, so an unset description reads back
            // as empty text.
            ProgressDescriptionProperty = DependencyProperty.Register(nameof(ProgressDescription), typeof(string), typeof(BusyProgressIndicator), new UIPropertyMetadata(string.Empty));
            FooterContentStyleProperty = DependencyProperty.Register(nameof(FooterContentStyle), typeof(Style), typeof(BusyIndicator), new PropertyMetadata(null));

            // Without this override WPF would look up the base class's theme style, and the
            // progress parts would have no template of their own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyProgressIndicator), new FrameworkPropertyMetadata(typeof(BusyProgressIndicator)));
        }


        [Category("Appearance")]
        [Description("The value of the progress bar's minimum.")]
        public double Minimum
        {
            // GetValue returns the effective value, which is the registered default when nothing
            // is set locally, styled or bound, and the cast is safe because the property is
            // registered as double.
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }


        private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) { }


        [Category("Appearance")]
        [Description("The value of the progress bar's maximum.")]
        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }


        private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) { }


        [Category("Appearance")]
        [Description("The value of the progress bar's value.")]
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }


        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) { }


        [Category("Appearance")]
        [Description("The orientation of the progress text.")]
        public Orientation ProgressTextOrientation
        {
            get => (Orientation)GetValue(ProgressTextOrientationProperty);
            set => SetValue(ProgressTextOrientationProperty, value);
        }


        private static void OnProgressTextOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) { }


        [Category("Behavior")]
        [Description("The text description of the progress.")]
        public string ProgressDescription
        {
            // The result is null only when a caller explicitly assigns null, because the default
            // is empty.
            get => (string)GetValue(ProgressDescriptionProperty);
            set => SetValue(ProgressDescriptionProperty, value);
        }


        [Category("Appearance")]
        [Description("Style to use for footer content.")]
        public Style FooterContentStyle
        {
            // Returns null unless a style has been assigned or bound, since the registered default
            // is null.
            get => (Style)GetValue(FooterContentStyleProperty);
            set => SetValue(FooterContentStyleProperty, value);
        }
    }
}
