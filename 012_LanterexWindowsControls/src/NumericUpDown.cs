/*
 * The base of the spin boxes: a text box (PART_TextBox) and a ButtonSpinner (PART_Spinner) over a
 * typed Value. Text typed (pushed on Enter or lost focus) goes through ConvertTextToValue into
 * Value; a new Value is passed to ValidateValue, written back as text by ConvertValueToText, sets
 * the spinner's valid directions and raises ValueChanged. The spinner, the mouse wheel and the
 * derived key handling step through OnIncrement and OnDecrement.
 */
namespace Lanterex.Windows.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Lanterex.Windows.Controls.Primitives;

    /// <summary>
    /// OnApplyTemplate looks up both named parts, and either may be absent: the control then runs
    /// without a text box or without spinner stepping.
    /// </summary>
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Spinner", Type = typeof(ButtonSpinner))]
    public abstract class NumericUpDown<T> : Control
    {
        /// <summary>
        /// Binds two-way by default, so a bound source receives each accepted value. Every change
        /// runs OnValueChanged, including a value that a derived ValidateValue sets from inside
        /// that call.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));

        /// <summary>
        /// OnApplyTemplate binds this property two-way to the template's text box. Any change not
        /// written by SyncTextFromValue is parsed back into Value.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T)));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T)));

        /// <summary>
        /// A change of either bound only recomputes the spinner's valid directions; the current
        /// Value is not passed through ValidateValue again here.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T), OnRangePropertyChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T), OnRangePropertyChanged));

        public static readonly DependencyProperty OutOfRangeBehaviorProperty = DependencyProperty.Register("OutOfRangeBehavior", typeof(OutOfRangeBehavior), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(OutOfRangeBehavior.DeclineNewValue));

        /// <summary>
        /// Format and culture changes only rewrite Text from the current Value; Value itself is
        /// untouched.
        /// </summary>
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(string.Empty, OnFormatPropertyChanged));

        /// <summary>
        /// The default is the CurrentCulture at the time the type registered this property, and
        /// every instance that doesn't set its own shares it.
        /// </summary>
        public static readonly DependencyProperty CultureInfoProperty = DependencyProperty.Register("CultureInfo", typeof(CultureInfo), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(CultureInfo.CurrentCulture, OnFormatPropertyChanged));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// False stops spinner clicks and the mouse wheel from stepping, but typing still changes
        /// the value. IsReadOnly blocks both and also makes the text box read-only.
        /// </summary>
        public static readonly DependencyProperty AllowSpinProperty = DependencyProperty.Register("AllowSpin", typeof(bool), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The arguments are typed as object, so handlers for every T share one signature. The
        /// event bubbles, so a container can listen for all its spin boxes.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(NumericUpDown<T>));

        public static readonly RoutedEvent SpinnerSelectedEvent = EventManager.RegisterRoutedEvent("SpinnerSelected", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(NumericUpDown<T>));

        /// <summary>
        /// This is true only while SyncTextFromValue writes Text, so OnTextPropertyChanged ignores
        /// that write. Without it, formatting a value would parse it straight back into Value.
        /// </summary>
        private bool _isSyncingText;
        private ButtonSpinner _spinner;

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public T DefaultValue
        {
            get { return (T)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public OutOfRangeBehavior OutOfRangeBehavior
        {
            get { return (OutOfRangeBehavior)GetValue(OutOfRangeBehaviorProperty); }
            set { SetValue(OutOfRangeBehaviorProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public CultureInfo CultureInfo
        {
            get { return (CultureInfo)GetValue(CultureInfoProperty); }
            set { SetValue(CultureInfoProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool AllowSpin
        {
            get { return (bool)GetValue(AllowSpinProperty); }
            set { SetValue(AllowSpinProperty, value); }
        }

        /// <summary>The template's text box (PART_TextBox), or null before the template is applied.</summary>
        protected TextBox TextBox { get; private set; }

        /// <summary>The template's text box, for the controls that host a spin box.</summary>
        public TextBox ProtectedTextBox
        {
            get { return TextBox; }
        }

        protected ButtonSpinner Spinner
        {
            get { return _spinner; }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public event RoutedEventHandler SpinnerSelected
        {
            add { AddHandler(SpinnerSelectedEvent, value); }
            remove { RemoveHandler(SpinnerSelectedEvent, value); }
        }

        /// <summary>Raised when the template's text box has loaded.</summary>
        public event EventHandler TextBoxLoaded;

        /// <summary>
        /// This can run again when the template is replaced. Handlers on the old parts are removed
        /// first, so old parts stop calling back and no new part gets a handler twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (TextBox != null)
            {
                TextBox.Loaded -= TextBox_Loaded;
                TextBox.LostFocus -= TextBox_LostFocus;
            }

            TextBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (TextBox != null)
            {
                // With this control as the source, an edit pushed from the text box sets Text and
                // so reaches OnTextPropertyChanged.
                TextBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay });
                TextBox.SetBinding(System.Windows.Controls.Primitives.TextBoxBase.IsReadOnlyProperty, new Binding("IsReadOnly") { Source = this });
                TextBox.Loaded += TextBox_Loaded;
                TextBox.LostFocus += TextBox_LostFocus;
            }

            if (_spinner != null)
            {
                _spinner.Spin -= Spinner_Spin;
                _spinner.IncreaseButtonDown -= OnPreviewMouseLeftIncreaseButtonDown;
                _spinner.DecreaseButtonDown -= OnPreviewMouseLeftDecreaseButtonDown;
                _spinner.PreviewMouseLeftButtonDown -= Spinner_PreviewMouseLeftButtonDown;
            }

            _spinner = GetTemplateChild("PART_Spinner") as ButtonSpinner;
            if (_spinner != null)
            {
                _spinner.Spin += Spinner_Spin;
                _spinner.IncreaseButtonDown += OnPreviewMouseLeftIncreaseButtonDown;
                _spinner.DecreaseButtonDown += OnPreviewMouseLeftDecreaseButtonDown;
                _spinner.PreviewMouseLeftButtonDown += Spinner_PreviewMouseLeftButtonDown;
            }

            // Value may have been set before the template existed, so the text and spinner
            // directions are brought up to date once the parts are in place.
            SyncTextFromValue();
            SetValidSpinDirection();
        }

        protected abstract void OnIncrement();

        protected abstract void OnDecrement();

        protected abstract string ConvertValueToText();

        /// <summary>
        /// This receives the previous and the new text, and its result is assigned to Value. If
        /// that equals the current Value, no change is raised and Text keeps the typed text until
        /// the text box loses focus.
        /// </summary>
        protected abstract T ConvertTextToValue(string txtOldValue, string txtNewValue);

        protected abstract T CoerceValue(T oldValue, T newValue);

        protected abstract void SetValidSpinDirection();

        /// <summary>
        /// This is called first in OnValueChanged. If it sets Value to something else, the rest of
        /// that call is skipped.
        /// </summary>
        protected abstract void ValidateValue(T oldValue, T newValue);

        protected abstract void OnPreviewMouseLeftDecreaseButtonDown(object sender, MouseButtonEventArgs e);

        protected abstract void OnPreviewMouseLeftIncreaseButtonDown(object sender, MouseButtonEventArgs e);

        /// <summary>Keeps the new value or restores another through ValidateValue, shows it and raises ValueChanged.</summary>
        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            ValidateValue(oldValue, newValue);
            // Example: if ValidateValue turns 12 into 10, a nested OnValueChanged(12, 10) syncs
            // the text and raises the event reporting 12 as the old value. The outer call then
            // sees 10 ≠ 12 and stops, so the event fires once.
            if (!Equals(Value, newValue))
                return; // ValidateValue set another value, whose own change has been handled

            // The text and spin directions are updated before the event, so handlers already see
            // the formatted Text and the right spinner state.
            SyncTextFromValue();
            SetValidSpinDirection();
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel steps only while keyboard focus is inside the control, so scrolling past
            // an unfocused box leaves it alone. An event already handled, for example by a child,
            // is not stepped again.
            if (e.Handled || !IsKeyboardFocusWithin || !AllowSpin || IsReadOnly)
                return;

            if (e.Delta > 0)
                OnIncrement();
            else if (e.Delta < 0)
                OnDecrement();
            // A zero delta steps nothing but still marks the event handled.
            e.Handled = true;
        }

        /// <summary>
        /// This strips the culture's percent symbol and divides by 100; for example, "25%" under
        /// en-US gives 0.25m. Unparsable or empty text throws from decimal.Parse.
        /// </summary>
        protected static decimal ParsePercent(string text, IFormatProvider cultureInfo)
        {
            var info = NumberFormatInfo.GetInstance(cultureInfo);
            text = text.Replace(info.PercentSymbol, string.Empty);
            return decimal.Parse(text, NumberStyles.Any, info) / 100m;
        }

        /// <summary>
        /// NumberStyles.Any also takes group separators, so "1,000" under en-US gives 1000. A
        /// non-zero fraction such as "1.5" throws.
        /// </summary>
        protected static int ParseInt(string text, IFormatProvider cultureInfo)
        {
            return int.Parse(text, NumberStyles.Any, cultureInfo);
        }

        /// <summary>
        /// This throws on null, empty or unparsable text. NumberStyles.Any also takes exponents, so
        /// "1e3" gives 1000.
        /// </summary>
        protected static double ParseDouble(string text, IFormatProvider cultureInfo)
        {
            return double.Parse(text, NumberStyles.Any, cultureInfo);
        }

        private void SyncTextFromValue()
        {
            // The finally block clears the flag even if ConvertValueToText or a Text change
            // handler throws; otherwise all later typing would be ignored.
            _isSyncingText = true;
            try
            {
                Text = ConvertValueToText();
            }
            finally
            {
                _isSyncingText = false;
            }
        }

        /// <summary>
        /// This static callback forwards to the virtual OnValueChanged, so derived types can extend
        /// the change handling.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericUpDown<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue);
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (NumericUpDown<T>)d;
            // Writes by SyncTextFromValue are skipped; only edits from the user or a binding are
            // parsed.
            if (upDown._isSyncingText)
                return;
            // A new Value runs OnValueChanged, which replaces the typed text with
            // ConvertValueToText's formatted form.
            upDown.Value = upDown.ConvertTextToValue((string)e.OldValue, (string)e.NewValue);
        }

        private static void OnRangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericUpDown<T>)d).SetValidSpinDirection();
        }

        private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericUpDown<T>)d).SyncTextFromValue();
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBoxLoaded?.Invoke(this, EventArgs.Empty);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // This restores the current Value's text, so input that didn't become a new Value
            // doesn't stay on screen after focus leaves.
            SyncTextFromValue();
        }

        private void Spinner_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is raised on every left press in the spinner area, even when AllowSpin or
            // IsReadOnly then blocks the step.
            RaiseEvent(new RoutedEventArgs(SpinnerSelectedEvent, this));
        }

        private void Spinner_Spin(object sender, SpinEventArgs e)
        {
            // These are the wheel's guards without the focus test, so a spinner click steps even
            // while focus is elsewhere.
            if (!AllowSpin || IsReadOnly)
                return;

            // Any direction other than Increase decrements.
            if (e.Direction == SpinDirection.Increase)
                OnIncrement();
            else
                OnDecrement();
        }
    }
}
