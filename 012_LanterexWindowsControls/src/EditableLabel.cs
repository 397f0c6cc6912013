/*
 * Shows text as a label and, on a double left-click, lays an adorner holding a text box over it so
 * the text can be edited in place. Edit state lives in a private read-only dependency property.
 * The mouse handler, the Return key, loss of focus, IsReadOnly and the public IsInEditMode
 * property all write to it, and only its change callback adds or removes the adorner. The adorner
 * is created on the first edit and reused after that. The text it holds on entry is kept so
 * Completed can report old and new text when focus leaves. Validation and error suspension are
 * forwarded to the adorner's text box, and a view-model assigned as Validator receives this
 * control through SetValidator.
 */
namespace Lanterex.Windows.Controls
{
    #region using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Windows.Data;

    using Timer = System.Timers.Timer;

    #endregion using

    /// <summary>
    /// The control's template is expected to hold a Label named PART_Content, which OnApplyTemplate
    /// stores in TextBlock.
    /// </summary>
    [TemplatePart(Name = "PART_Content", Type = typeof(Label))]
    public class EditableLabel : Label, ILiveValidationable
    {
        #region Constants ==============================================================

        /// <summary>
        /// Upper bound for InvalidCharacterTimeout, enforced by its change callback and copied into
        /// a System.Timers.Timer Interval, which is in milliseconds.
        /// </summary>
        private const double MAX_TIMER_VALUE = 7000D;
        /// <summary>
        /// Default for InvalidCharacterTimeout; it lies inside the 1000 to 7000 range, so the
        /// default never trips the range checks in the change callback.
        /// </summary>
        private const double DEFAULT_TIMER_VALUE = 5000D;
        /// <summary>
        /// Lower bound for InvalidCharacterTimeout; a smaller value is pushed back up to this one
        /// before the change callback throws.
        /// </summary>
        private const double MIN_TIMER_VALUE = 1000D;

        #endregion

        #region Data Members ===========================================================

        /// <summary>
        /// Created the first time edit mode is entered while an adorner layer exists, then kept for
        /// the life of the control; leaving edit mode only removes it from the layer. Null means
        /// editing has never started, which Validate, SuspendErrors and ResumeErrors treat as
        /// nothing to do.
        /// </summary>
        private EditableLabelAdorner _adorner;
        /// <summary>
        /// Text box contents captured each time edit mode is entered, reported as the old value by
        /// Completed when focus leaves. Stays empty until the first edit.
        /// </summary>
        protected string BeforeEditValue = string.Empty;

        #endregion

        #region Construction

        public EditableLabel()
        {
            
        }

        /// <summary>
        /// Registers every dependency property, read-only key and routed event of the control. Each
        /// read-only key must be registered before its public DependencyProperty is read from it,
        /// so those pairs must stay in this order. Reference-type defaults such as the empty
        /// arrays, lists, fonts and brushes are single instances shared by every EditableLabel that
        /// has no local value.
        /// </summary>
        static EditableLabel()
        {
            // Defaults to an empty array, so readers of InvalidCharacters get no characters rather
            // than null until a value is set.
            InvalidCharactersProperty = DependencyProperty.Register("InvalidCharacters",
                                                                    typeof (char[]), typeof (EditableLabel),
                                                                    new UIPropertyMetadata(new char[0]));

            ValidationRulesProperty = DependencyProperty.Register("ValidationRules",
                                                                  typeof (IEnumerable<ValidationRule>),
                                                                  typeof (EditableLabel),
                                                                  new UIPropertyMetadata(new List<ValidationRule>(0).AsEnumerable()));



            // Registered under the name ValidationScheme to match its CLR wrapper, so XAML and
            // bindings use that name while code uses LiveValidationSchemeProperty.
            LiveValidationSchemeProperty = DependencyProperty.Register("ValidationScheme",
                                                                     typeof (ValidationScheme), typeof (EditableLabel),
                                                                     new UIPropertyMetadata(
                                                                         ValidationScheme.None));

            // Read-only to outside code: only holders of the private key can set it, which this
            // class does through the private setter.
            ShowInvalidCharacterPopupPropertyKey = DependencyProperty.RegisterReadOnly(
                "ShowInvalidCharacterPopup", typeof (bool), typeof (EditableLabel),
                new FrameworkPropertyMetadata(false, OnShowInvalidCharacterPopupPropertyChanged));

            ShowInvalidCharacterPopupProperty = ShowInvalidCharacterPopupPropertyKey.DependencyProperty;


            // Has no change callback, so unlike HasErrors a change here raises no event.
            HasMultipleErrorsPropertyKey = DependencyProperty.RegisterReadOnly("HasMultipleErrors", typeof (bool),
                                                                               typeof (EditableLabel),
                                                                               new FrameworkPropertyMetadata(false));
            HasMultipleErrorsProperty = HasMultipleErrorsPropertyKey.DependencyProperty;

            // Its change callback raises the bubbling ErrorsChanged event, so any write through
            // HasErrorsPropertyKey that flips the value notifies listeners up the element tree.
            HasErrorsPropertyKey = DependencyProperty.RegisterReadOnly("HasErrors", typeof (bool), typeof (EditableLabel),
                                                                       new FrameworkPropertyMetadata(false,
                                                                                                     OnHasErrorsPropertyChanged));
            HasErrorsProperty = HasErrorsPropertyKey.DependencyProperty;


            // Starts as an empty sequence rather than null, and only this class can replace it
            // through the private key.
            ErrorsPropertyKey = DependencyProperty.RegisterReadOnly("Errors", typeof (IEnumerable<string>),
                                                                    typeof (EditableLabel),
                                                                    new FrameworkPropertyMetadata(new List<string>(0).
                                                                                                      AsEnumerable()));
            ErrorsProperty = ErrorsPropertyKey.DependencyProperty;

            InvalidCharacterFontFamilyProperty = DependencyProperty.Register("InvalidCharacterFontFamily",
                                                                             typeof (FontFamily), typeof (EditableLabel),
                                                                             new UIPropertyMetadata(
                                                                                 new FontFamily("Tahoma")));

            InvalidCharacterFontSizeProperty = DependencyProperty.Register("InvalidCharacterFontSize", typeof(double), typeof(EditableLabel), new UIPropertyMetadata(11.5));
            

            InvalidCharacterBorderBrushProperty = DependencyProperty.Register("InvalidCharacterBorderBrush",
                                                                              typeof (Brush), typeof (EditableLabel),
                                                                              new UIPropertyMetadata(
                                                                                  new SolidColorBrush(Colors.Black)));

            InvalidCharacterForegroundProperty = DependencyProperty.Register("InvalidCharacterForeground",
                                                                             typeof (Brush), typeof (EditableLabel),
                                                                             new UIPropertyMetadata(
                                                                                 new SolidColorBrush(Colors.Black)));

            InvalidCharacterBackgroundProperty = DependencyProperty.Register("InvalidCharacterBackground",
                                                                             typeof (Brush), typeof (EditableLabel),
                                                                             new UIPropertyMetadata(
                                                                                 new SolidColorBrush(
                                                                                     Color.FromArgb(255, 222, 223,
                                                                                                    235))));

            InvalidCharacterErrorMessageProperty = DependencyProperty.Register("InvalidCharacterErrorMessage",
                                                                               typeof (string), typeof (EditableLabel),
                                                                               new UIPropertyMetadata(string.Empty,
                                                                                                      OnInvalidCharacterErrorMessagePropertyChanged));

            // Every change passes through OnInvalidCharacterTimeoutPropertyChanged, which keeps
            // the value within 1000 to 7000.
            InvalidCharacterTimeoutProperty = DependencyProperty.Register("InvalidCharacterTimeout", typeof (double),
                                                                          typeof (EditableLabel),
                                                                          new UIPropertyMetadata(DEFAULT_TIMER_VALUE,
                                                                                                 OnInvalidCharacterTimeoutPropertyChanged));

            InvalidCharacterHorizontalOffsetProperty = DependencyProperty.Register("InvalidCharacterHorizontalOffset",
                                                                                   typeof (double), typeof (EditableLabel),
                                                                                   new UIPropertyMetadata((double) 0));

            InvalidCharacterVerticalOffsetProperty = DependencyProperty.Register("InvalidCharacterVerticalOffset",
                                                                                 typeof (double), typeof (EditableLabel),
                                                                                 new UIPropertyMetadata((double) -6));

            ErrorBorderBrushProperty = DependencyProperty.Register("ErrorBorderBrush",
                                                            typeof(Brush), typeof(EditableLabel),
                                                            new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

            ErrorBackgroundProperty = DependencyProperty.Register("ErrorBackground",
                                                                  typeof (Brush), typeof (EditableLabel),
                                                                  new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

            ErrorForegroundProperty = DependencyProperty.Register("ErrorForeground",
                                                                  typeof (Brush), typeof (EditableLabel),
                                                                  new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

            ErrorFontSizeProperty = DependencyProperty.Register("ErrorFontSize", typeof (double), typeof (EditableLabel),
                                                                new UIPropertyMetadata(11.5));
            ErrorHorizontalOffsetProperty = DependencyProperty.Register("ErrorHorizontalOffset", typeof (double),
                                                                        typeof (EditableLabel),
                                                                        new UIPropertyMetadata((double) 4));
            ErrorVerticalOffsetProperty = DependencyProperty.Register("ErrorVerticalOffset", typeof (double), typeof (EditableLabel),
                                                                      new UIPropertyMetadata((double) -4.5));
            ErrorFontFamilyProperty = DependencyProperty.Register("ErrorFontFamily", typeof (FontFamily), typeof (EditableLabel),
                                                                  new UIPropertyMetadata(new FontFamily("Tahoma")));

            TextBoxBackgroundProperty = DependencyProperty.Register("TextBoxBackground", typeof (Brush), typeof (EditableLabel),
                                                                    new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

            // Binds two-way by default, so a binding on IsRequired writes back to its source
            // without Mode being set.
            IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof (bool), typeof (EditableLabel), 
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsRequiredChanged));

            // Binds two-way by default; its callback forces the control out of edit mode when it
            // becomes true during an edit.
            IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof (bool), typeof (EditableLabel),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsReadOnlyPropertyChanged));

            // Its callback hands this control to a newly assigned view-model.
            ValidatorProperty = DependencyProperty.Register("Validator", typeof(IValidationableVM), typeof(EditableLabel),
                new UIPropertyMetadata(null, OnValidatorChanged));

            // These events bubble, so one handler on a parent container can serve ErrorsChanged,
            // Completed and InvalidInputCharReceived for many labels.
            ErrorsChangedEvent = EventManager.RegisterRoutedEvent("ErrorsChanged", RoutingStrategy.Bubble,
                                                                  typeof (ErrorsChangedRoutedEventHandler),
                                                                  typeof (EditableLabel));

            CompletedEvent = EventManager.RegisterRoutedEvent("Completed", RoutingStrategy.Bubble,
                                                              typeof (CompletedRoutedEventHandler), typeof (EditableLabel));

            InvalidInputCharReceivedEvent = EventManager.RegisterRoutedEvent("InvalidInputCharReceived",
                                                                             RoutingStrategy.Bubble,
                                                                             typeof (InvalidInputCharRoutedEventHandler),
                                                                             typeof (EditableLabel));

            // Public, two-way edit switch; its callback copies every change into
            // IsInEditModePrivate, which is what shows or hides the editor.
            IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableLabel), 
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsInEditModePropertyChanged));

            // Internal edit state that drives the adorner. Clicks, Return, lost focus and
            // IsReadOnly write here directly.
            IsInEditModePrivateKey = DependencyProperty.RegisterReadOnly("IsInEditModePrivate", typeof(bool), typeof(EditableLabel), 
                new FrameworkPropertyMetadata(false, OnIsInEditModePrivatePropertyChanged));

            IsInEditModePrivateProperty = IsInEditModePrivateKey.DependencyProperty;

            // The default text is the literal word Label; its change callback does nothing.
            TextProperty = DependencyProperty.Register("Text", typeof (string), typeof (EditableLabel),
                                                       new UIPropertyMetadata("Label", OnTextPropertyChanged));

            TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof (TextTrimming), typeof (EditableLabel),
                                                               new UIPropertyMetadata(TextTrimming.CharacterEllipsis, OnTextTrimmingPropertyChanged));

            MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof (int), typeof (EditableLabel),
                                                            new UIPropertyMetadata(0));

            // When true, entering edit mode selects all text in the editor, so the first keystroke
            // replaces it.
            SelectAllDoubleClickProperty = DependencyProperty.Register("SelectAllDoubleClick", typeof (bool),
                                                                       typeof (EditableLabel),
                                                                       new UIPropertyMetadata(true));
            
            DoubleClickEvent = EventManager.RegisterRoutedEvent("DoubleClick", RoutingStrategy.Bubble,
                                                                     typeof(RoutedEventHandler), typeof(EditableLabel));

            // Makes WPF look up the default style keyed by EditableLabel instead of using Label's,
            // so the template carrying PART_Content is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableLabel), new FrameworkPropertyMetadata(typeof(EditableLabel)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast leaves TextBlock null when the template has no part of that name or the
            // part is not a Label.
            TextBlock = GetTemplateChild("PART_Content") as Label;
        }
        #endregion

        #region Template related properties

        /// <summary>
        /// Label taken from the applied template under PART_Content; null until OnApplyTemplate has
        /// run, so users must allow for null.
        /// </summary>
        internal Label TextBlock { get; set; }

        #endregion

        #region Validation related properties

        public char[] InvalidCharacters
        {
            get { return (char[]) GetValue(InvalidCharactersProperty); }
            set { SetValue(InvalidCharactersProperty, value); }
        }

        public IEnumerable<ValidationRule> ValidationRules
        {
            get { return (IEnumerable<ValidationRule>) GetValue(ValidationRulesProperty); }
            set { SetValue(ValidationRulesProperty, value); }
        }

        public ValidationScheme ValidationScheme
        {
            get { return (ValidationScheme) GetValue(LiveValidationSchemeProperty); }
            set { SetValue(LiveValidationSchemeProperty, value); }
        }

        /// <summary>
        /// Callers can only read it; this class sets it through the private key.
        /// </summary>
        public bool ShowInvalidCharacterPopup
        {
            get { return (bool) GetValue(ShowInvalidCharacterPopupProperty); }
            private set { SetValue(ShowInvalidCharacterPopupPropertyKey, value); }
        }

        private static void OnShowInvalidCharacterPopupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            
        }

        public bool HasMultipleErrors
        {
            get { return (bool) GetValue(HasMultipleErrorsProperty); }
            private set { SetValue(HasMultipleErrorsPropertyKey, value); }
        }

        public bool HasErrors
        {
            get { return (bool) GetValue(HasErrorsProperty); }
            private set { SetValue(HasErrorsPropertyKey, value); }
        }

        /// <summary>
        /// Raises ErrorsChanged carrying the new HasErrors value. WPF calls this only when the
        /// value actually changes, so writing true twice raises the event once.
        /// </summary>
        private static void OnHasErrorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as EditableLabel;
            if (control == null) return;

            control.OnErrorsChanged(new ErrorsChangedRoutedEventArgs(ErrorsChangedEvent, control.HasErrors));
        }

        public IEnumerable<string> Errors
        {
            get { return (IEnumerable<string>) GetValue(ErrorsProperty); }
            private set { SetValue(ErrorsPropertyKey, value); }
        }

        public FontFamily InvalidCharacterFontFamily
        {
            get { return (FontFamily) GetValue(InvalidCharacterFontFamilyProperty); }
            set { SetValue(InvalidCharacterFontFamilyProperty, value); }
        }

        public double InvalidCharacterFontSize
        {
            get { return (double) GetValue(InvalidCharacterFontSizeProperty); }
            set { SetValue(InvalidCharacterFontSizeProperty, value); }
        }

        public Brush InvalidCharacterBorderBrush
        {
            get { return (Brush) GetValue(InvalidCharacterBorderBrushProperty); }
            set { SetValue(InvalidCharacterBorderBrushProperty, value); }
        }

        public Brush InvalidCharacterForeground
        {
            get { return (Brush) GetValue(InvalidCharacterForegroundProperty); }
            set { SetValue(InvalidCharacterForegroundProperty, value); }
        }

        public Brush InvalidCharacterBackground
        {
            get { return (Brush) GetValue(InvalidCharacterBackgroundProperty); }
            set { SetValue(InvalidCharacterBackgroundProperty, value); }
        }

        public string InvalidCharacterErrorMessage
        {
            get { return (string) GetValue(InvalidCharacterErrorMessageProperty); }
            set { SetValue(InvalidCharacterErrorMessageProperty, value); }
        }

        private static void OnInvalidCharacterErrorMessagePropertyChanged(DependencyObject d,
                                                                          DependencyPropertyChangedEventArgs args)
        {
        }

        public double InvalidCharacterTimeout
        {
            get { return (double) GetValue(InvalidCharacterTimeoutProperty); }
            set { SetValue(InvalidCharacterTimeoutProperty, value); }
        }

        /// <summary>
        /// Keeps InvalidCharacterTimeout within MIN_TIMER_VALUE and MAX_TIMER_VALUE by replacing an
        /// out-of-range value with the nearest bound and then throwing ArgumentOutOfRangeException
        /// to the code that set it.
        /// </summary>
        private static void OnInvalidCharacterTimeoutPropertyChanged(DependencyObject d,
                                                                     DependencyPropertyChangedEventArgs args)
        {
            EditableLabel control = d as EditableLabel;
            if (control == null) return;
            double newValue = (double) args.NewValue;
            // Example: setting 500 lands here; the assignment below re-enters this callback with
            // 1000, which passes both checks, and then the outer call throws.
            if (newValue < MIN_TIMER_VALUE)
            {
                control.InvalidCharacterTimeout = MIN_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(string.Format("InvalidCharacterTimeout Minimum cannot be less than {0}", MIN_TIMER_VALUE));
            }
            if (newValue > MAX_TIMER_VALUE)
            {
                control.InvalidCharacterTimeout = MAX_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(string.Format("InvalidCharacterTimeout Maximum cannot be greater than {0}", MAX_TIMER_VALUE));
            }
            // An existing timer takes the new interval at once, so a timeout change applies
            // without recreating the timer.
            if (control._timer != null)
                control._timer.Interval = control.InvalidCharacterTimeout;
        }

        public double InvalidCharacterHorizontalOffset
        {
            get { return (double) GetValue(InvalidCharacterHorizontalOffsetProperty); }
            set { SetValue(InvalidCharacterHorizontalOffsetProperty, value); }
        }

        public double InvalidCharacterVerticalOffset
        {
            get { return (double) GetValue(InvalidCharacterVerticalOffsetProperty); }
            set { SetValue(InvalidCharacterVerticalOffsetProperty, value); }
        }

        public Brush ErrorBorderBrush
        {
            get { return (Brush) GetValue(ErrorBorderBrushProperty); }
            set { SetValue(ErrorBorderBrushProperty, value); }
        }

        public Brush ErrorBackground
        {
            get { return (Brush) GetValue(ErrorBackgroundProperty); }
            set { SetValue(ErrorBackgroundProperty, value); }
        }

        public Brush ErrorForeground
        {
            get { return (Brush) GetValue(ErrorForegroundProperty); }
            set { SetValue(ErrorForegroundProperty, value); }
        }

        public double ErrorFontSize
        {
            get { return (double) GetValue(ErrorFontSizeProperty); }
            set { SetValue(ErrorFontSizeProperty, value); }
        }

        public double ErrorHorizontalOffset
        {
            get { return (double) GetValue(ErrorHorizontalOffsetProperty); }
            set { SetValue(ErrorHorizontalOffsetProperty, value); }
        }

        public double ErrorVerticalOffset
        {
            get { return (double) GetValue(ErrorVerticalOffsetProperty); }
            set { SetValue(ErrorVerticalOffsetProperty, value); }
        }

        public FontFamily ErrorFontFamily
        {
            get { return (FontFamily) GetValue(ErrorFontFamilyProperty); }
            set { SetValue(ErrorFontFamilyProperty, value); }
        }

        public Brush TextBoxBackground
        {
            get { return (Brush) GetValue(TextBoxBackgroundProperty); }
            set { SetValue(TextBoxBackgroundProperty, value); }
        }

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        private static void OnIsRequiredChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Leaves edit mode when IsReadOnly becomes true during an edit. The new value is read by
        /// parsing its string form: a boxed true gives True, which TryParse accepts, while null or
        /// unparsable text counts as false and changes nothing.
        /// </summary>
        private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            EditableLabel control = d as EditableLabel;
            if (control == null)
                return;

            bool isReadOnly = false;
            if (args.NewValue != null) bool.TryParse(args.NewValue.ToString(), out isReadOnly);
            
            // Writing false through the private key runs the edit-state callback, which removes
            // the adorner. Setting IsReadOnly back to false does not reopen the editor.
            if(isReadOnly && control.IsInEditModePrivate)
                control.SetValue(IsInEditModePrivateKey, false);
        }

        public IValidationableVM Validator
        {
            get { return (IValidationableVM) GetValue(ValidatorProperty); }
            set { SetValue(ValidatorProperty, value); }
        }

        /// <summary>
        /// Connects a newly set view-model to this control by calling SetValidator with the control
        /// as ILiveValidationable. Setting Validator to null makes no call, and the previously
        /// assigned view-model is not told about the change.
        /// </summary>
        private static void OnValidatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var newValue = args.NewValue as IValidationableVM;
            var cs = d as ILiveValidationable;
            if (!ReferenceEquals(args.NewValue, null) && cs != null)
            {                
                if (newValue != null)
                    newValue.SetValidator(cs);
            }                
        }

        /// <summary>
        /// Handlers are kept by WPF's routed event system, so a handler on this label also receives
        /// ErrorsChanged bubbling up from EditableLabels inside it.
        /// </summary>
        public event ErrorsChangedRoutedEventHandler ErrorsChanged
        {
            add { AddHandler(ErrorsChangedEvent, value); }
            remove { RemoveHandler(ErrorsChangedEvent, value); }
        }

        public event CompletedRoutedEventHandler Completed
        {
            add { AddHandler(CompletedEvent, value); }
            remove { RemoveHandler(CompletedEvent, value); }
        }

        public event InvalidInputCharRoutedEventHandler InvalidInputCharReceived
        {
            add { AddHandler(InvalidInputCharReceivedEvent, value); }
            remove { RemoveHandler(InvalidInputCharReceivedEvent, value); }
        }

        /// <summary>
        /// Virtual so derived controls can inspect or replace the arguments; an override that
        /// neither calls base nor raises the event itself stops Completed from firing.
        /// </summary>
        protected virtual void OnCompletedEvent(CompletedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected virtual void OnErrorsChanged(ErrorsChangedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected virtual void OnInvalidInputCharReceived(InvalidInputCharRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion

        #region EditMode related properties

        /// <summary>
        /// Binds two-way by default, but it is not updated when editing starts or ends through
        /// clicks, Return, lost focus or IsReadOnly, since those write only IsInEditModePrivate.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        // Handles update to the IsInEditMode property.
        private static void OnIsInEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            EditableLabel control = d as EditableLabel;
            if (control == null)
                return;

            bool isInEditMode = (bool)args.NewValue;

            // Mirrors the public value into IsInEditModePrivate, whose callback shows or removes
            // the editor.
            control.SetValue(IsInEditModePrivateKey, isInEditMode);

            // Clearing LastTicks makes the next left-click on the label count as a first click,
            // and a first click sets the private edit state to false.
            if (isInEditMode)
                control.LastTicks = 0;
        }

        internal bool IsInEditModePrivate
        {
            get { return (bool) GetValue(IsInEditModePrivateProperty); }
            private set { SetValue(IsInEditModePrivateKey, value); }
        }

        // Handles update to the IsInEditModePrivate property.
        private static void OnIsInEditModePrivatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            EditableLabel c = d as EditableLabel;
            if (c == null)
                return;

            // Without an adorner layer nothing is shown or removed, but the property keeps its new
            // value; setting it to true again is then no change and does not show the editor.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(c);
            if (layer == null)
                return; // the EditableLabelControl isn't visible yet

            if (c.IsInEditModePrivate == true)
            {
                // obtain adorner for label - create it if necessary
                if (c._adorner == null)
                {
                    // Created only once, and the KeyUp and LostFocus handlers are attached only
                    // here, so reusing the adorner on later edits never subscribes them twice.
                    c._adorner = new EditableLabelAdorner(c);
                    c._adorner.TextBox.KeyUp += c.TextBox_KeyUp;
                    c._adorner.TextBox.LostFocus += c.TextBox_LostFocus;
                }
                // Captured before the adorner is shown, so Completed later reports this as the old
                // text whatever the user types.
                c.BeforeEditValue = c._adorner.TextBox.Text;

                // add the adorner
                layer.Add(c._adorner);
                // With SelectAllDoubleClick on, the whole text is selected so typing replaces it.
                if (c.SelectAllDoubleClick == true)
                {
                    c._adorner.TextBox.SelectAll();
                }
            }
            else
            {
                // find the adorner(s) for the label
                Adorner[] adorners = layer.GetAdorners(c);
                if (adorners != null)
                {
                    // do not destroy the adorner as re-entering edit
                    //    mode will be easier if we don't - just remove it from the layer.
                    foreach (Adorner adorner in adorners)
                    {
                        // Only this control's editor adorners are removed; any other adorners on
                        // the label stay in place.
                        if (adorner is EditableLabelAdorner)
                        {
                            layer.Remove(adorner);
                        }
                    }
                }

                // Re-reads Content from its binding source after editing ends, so the label shows
                // the source value again; with no binding on Content nothing is refreshed.
                BindingExpression exp =
                    c.GetBindingExpression(ContentProperty);
                if (exp != null) { exp.UpdateTarget(); }                
            }
        }
        #endregion

        #region Properties for Label control ==========================================
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Handles update to the Text property.
        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        public TextTrimming TextTrimming
        {
            get { return (TextTrimming)GetValue(TextTrimmingProperty); }
            set { SetValue(TextTrimmingProperty, value); }
        }

        private static void OnTextTrimmingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public bool SelectAllDoubleClick
        {
            get { return (bool) GetValue(SelectAllDoubleClickProperty); }
            set { SetValue(SelectAllDoubleClickProperty, value); }
        }
        #endregion
        #region Mouse Events ===========================================================

        // override the mouse left click handler to enter edit mode
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, so Label's own left-button handling is kept.
            base.OnMouseLeftButtonDown(e);

            // Ticks are 100-nanosecond units, so 3000000 ticks is 0.3 seconds. For example, a
            // first click at tick 10000000 and a second at 12000000 differ by 2000000 and count as
            // a double-click, while a second click at 14000000 differs by 4000000 and counts as a
            // single click.
            if ((DateTime.Now.Ticks - LastTicks) < 3000000)
            {
                // A read-only label still raises DoubleClick but never enters edit mode.
                if (!(bool) GetValue(IsReadOnlyProperty))
                {
                    SetValue(IsInEditModePrivateKey, true);
                }
                RaiseEvent(new RoutedEventArgs(DoubleClickEvent));
                LastTicks = 0;
            }
            else
            {
                // A single click on the label sets the private edit state to false, removing the
                // editor if it is shown.
                SetValue(IsInEditModePrivateKey, false);
            }
            
            // Every click records its time, including one that just completed a double-click, so a
            // third quick click is timed against the second.
            LastTicks = DateTime.Now.Ticks;

            return;
        }
        #endregion mouse events
        /// <summary>
        /// Raised from OnMouseLeftButtonDown for every detected double-click, whether or not the
        /// label is read-only.
        /// </summary>
        public event RoutedEventHandler DoubleClick
        {
            add { AddHandler(DoubleClickEvent, value); }
            remove { RemoveHandler(DoubleClickEvent, value); }
        }

        #region Event handlers for text box events ====================================
        // handle lost focus event on text box
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The text is read before edit mode is turned off, then Completed is raised with
            // LostFocus as the change type, BeforeEditValue as the old text and this text as the
            // new one. It fires on every focus loss, even when the text did not change.
            var txtValue = _adorner.TextBox.Text;
            SetValue(IsInEditModePrivateKey, false);
            OnCompletedEvent(new CompletedRoutedEventArgs(CompletedEvent, CompletedChangeType.LostFocus, BeforeEditValue, txtValue));
        }

        /// <summary>
        /// Tick count of the last left-click on the label, or 0 after IsInEditMode is set true;
        /// OnMouseLeftButtonDown compares it with DateTime.Now.Ticks to detect double-clicks.
        /// </summary>
        private long LastTicks;
        /// <summary>
        /// When not null, its Interval is kept equal to InvalidCharacterTimeout by the timeout
        /// callback.
        /// </summary>
        private Timer _timer;
        // handle key up events on text box
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Return ends editing by clearing the private edit state, which removes the adorner;
            // this handler raises no Completed event itself, and every other key, Escape included,
            // is ignored here.
            if (e.Key == Key.Return)
            {
                SetValue(IsInEditModePrivateKey, false);
            }
        }

        #endregion event handlers for text box

        /// <summary>
        /// Returns true when editing has never started, since there is no text box to check;
        /// otherwise the adorner's text box decides.
        /// </summary>
        public bool Validate()
        {
            return _adorner == null || _adorner.TextBox.Validate();
        }

        /// <summary>
        /// Forwards to the editor's text box along with the stopTimer flag; before the first edit
        /// there is no editor and the call does nothing.
        /// </summary>
        public void SuspendErrors(bool stopTimer = true)
        {
            if (_adorner != null)
            {
                _adorner.TextBox.SuspendErrors(stopTimer);
            }
        }

        /// <summary>
        /// Follows the same rule as SuspendErrors: nothing happens until the adorner exists.
        /// </summary>
        public void ResumeErrors()
        {
            if (_adorner != null)
            {
                _adorner.TextBox.ResumeErrors();
            }
        }

        /// <summary>
        /// Method form of setting InvalidCharacters; passing null stores null, which
        /// InvalidCharacters and InvalidChars then return.
        /// </summary>
        public void SetInvalidCharacters(char[] invalidChars)
        {
            SetValue(InvalidCharactersProperty, invalidChars);
        }

        /// <summary>
        /// Read-only alias that returns the same stored array as InvalidCharacters, not a copy, so
        /// changing its elements changes the stored value.
        /// </summary>
        public char[] InvalidChars
        {
            get {
                return (char[])GetValue(InvalidCharactersProperty);
            }
        }

        #region Data Members ===========================================================
        // dependency properties
        public static readonly DependencyProperty InvalidCharactersProperty;
        public static readonly DependencyProperty ValidationRulesProperty;
        public static readonly DependencyProperty LiveValidationSchemeProperty;
        private static readonly DependencyPropertyKey ShowInvalidCharacterPopupPropertyKey;
        public static readonly DependencyProperty ShowInvalidCharacterPopupProperty;
        private static readonly DependencyPropertyKey HasMultipleErrorsPropertyKey;
        public static readonly DependencyProperty HasMultipleErrorsProperty;
        /// <summary>
        /// Internal rather than private, so other types in this assembly can set HasErrors while it
        /// stays read-only to outside code.
        /// </summary>
        internal static readonly DependencyPropertyKey HasErrorsPropertyKey;
        public static readonly DependencyProperty HasErrorsProperty;
        private static readonly DependencyPropertyKey ErrorsPropertyKey;
        public static readonly DependencyProperty ErrorsProperty;
        public static readonly DependencyProperty InvalidCharacterFontFamilyProperty;
        public static readonly DependencyProperty InvalidCharacterFontSizeProperty;
        public static readonly DependencyProperty InvalidCharacterBorderBrushProperty;
        public static readonly DependencyProperty InvalidCharacterForegroundProperty;
        public static readonly DependencyProperty InvalidCharacterBackgroundProperty;
        public static readonly DependencyProperty InvalidCharacterErrorMessageProperty;
        public static readonly DependencyProperty InvalidCharacterTimeoutProperty;
        public static readonly DependencyProperty InvalidCharacterHorizontalOffsetProperty;
        public static readonly DependencyProperty InvalidCharacterVerticalOffsetProperty;
        public static readonly DependencyProperty ErrorBorderBrushProperty;
        public static readonly DependencyProperty ErrorBackgroundProperty;
        public static readonly DependencyProperty ErrorForegroundProperty;
        public static readonly DependencyProperty ErrorFontSizeProperty;
        public static readonly DependencyProperty ErrorHorizontalOffsetProperty;
        public static readonly DependencyProperty ErrorVerticalOffsetProperty;
        public static readonly DependencyProperty ErrorFontFamilyProperty;
        public static readonly DependencyProperty TextBoxBackgroundProperty;
        public static readonly DependencyProperty IsRequiredProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly DependencyProperty ValidatorProperty;
        public static readonly RoutedEvent ErrorsChangedEvent;
        public static readonly RoutedEvent CompletedEvent;
        public static readonly RoutedEvent InvalidInputCharReceivedEvent;
        public static readonly DependencyProperty IsInEditModeProperty;
        /// <summary>
        /// Private so that only this class can change the edit state that drives the adorner.
        /// </summary>
        private static readonly DependencyPropertyKey IsInEditModePrivateKey;
        internal static readonly DependencyProperty IsInEditModePrivateProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty TextTrimmingProperty;
        public static readonly DependencyProperty MaxLengthProperty;
        public static readonly DependencyProperty SelectAllDoubleClickProperty;
        public static readonly RoutedEvent DoubleClickEvent;

        #endregion Data Members
        private static string[] delim = new[] { @"\r\n" };
    }
}
