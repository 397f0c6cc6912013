/*
 * A WPF TextBox that filters typed and pasted characters and runs a set of ValidationRules over
 * its text to publish error state. OnPreviewKeyDown decides whether a key is blocked, using the
 * InvalidCharacters list, the ASCII-only switch and the ValidationScheme. HandleInvalidCharacters
 * then raises InvalidInputCharReceived, writes a message into InvalidCharacterErrorMessage, and
 * starts a timer whose elapse hides the popup through ShowInvalidCharacterPopup. Rule validation
 * runs either on text change or on lost focus, depending on the Text binding's UpdateSourceTrigger
 * that OnApplyTemplate reads. GetErrorDescriptions writes HasErrors, HasMultipleErrors and Errors,
 * and a change in HasErrors raises ErrorsChanged. The _IsNonEnglishChar flag is shared between the
 * key and paste checks and the later choice of message.
 */
namespace Lanterex.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    
    using Lanterex.Windows.Controls.Core;

    /// <summary>
    /// You can call the Validate function of this control at any time to manually cause errors to surface.<br></br>
    /// Review the properties of this control so you behavior and display of error messages is implemented as needed.<br></br>
    /// Handles the ValidationRules AttachedProperty.
    /// </summary>
    [TemplatePart(Name = "PART_ContentHost", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_PopupErrors", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_PopupInvalidCharacters", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_TextBoxBorder", Type = typeof(Border))]
    [TemplatePart(Name = "PART_ErrorImage", Type = typeof(Image))]
    public class LiveTextBox : TextBox, ILiveValidationable
    {
        #region Fields

        /// <summary>
        /// Controls how long the invalid-character popup stays visible. StartTimer enables it, and
        /// its Elapsed handler calls StopTimer, which clears ShowInvalidCharacterPopup. Its
        /// Interval follows InvalidCharacterTimeout.
        /// </summary>
        private System.Timers.Timer _timer = null;

        /// <summary>
        /// These bounds are enforced by OnInvalidCharacterTimeoutPropertyChanged.
        /// DEFAULT_TIMER_VALUE is also the registered default of InvalidCharacterTimeout, so a new
        /// instance starts with a 5000 ms interval.
        /// </summary>
        private const double MAX_TIMER_VALUE = 7000;
        private const double DEFAULT_TIMER_VALUE = 5000;
        private const double MIN_TIMER_VALUE = 1000;

        /// <summary>
        /// In C# source, "\\r\\n" is the four-character text backslash, r, backslash, n, not a real
        /// line break. ProcessErrors splits rule messages on that literal text, so a message
        /// holding "A\r\nB" written as escaped text becomes two entries, "A" and "B".
        /// </summary>
        private static string[] delim = new string[] { "\\r\\n" };

        /// <summary>
        /// Built lazily by ExclusionKeysStatic and shared by every instance. It lists the
        /// navigation and editing keys that the port schemes let through without the digit test.
        /// </summary>
        private static List<Key> _exclusionKeys = null;
        /// <summary>
        /// Set by the last key or paste check when a character above 127 was seen.
        /// HandleInvalidCharacters reads it to choose the non-English message over the scheme
        /// message. Each check resets it to false first, so it only ever reflects the latest input.
        /// </summary>
        private bool _IsNonEnglishChar = false;
        #endregion

        #region CTOR

        /// <summary>
        /// Registers every dependency property and routed event once per type. The defaults in the
        /// metadata (the empty char array, the rule list, the brushes) are single objects shared by
        /// all instances until a value is set locally. The DefaultStyleKey override makes WPF look
        /// up the implicit style keyed by LiveTextBox, which must supply the PART_ template parts.
        /// </summary>
        static LiveTextBox()
        {
            

            InvalidCharactersProperty = DependencyProperty.Register("InvalidCharacters", typeof(char[]), typeof(LiveTextBox), new UIPropertyMetadata(new char[0]));

            AcceptOnlyASCIICharactersProperty = DependencyProperty.Register("AcceptOnlyASCIICharacters", typeof(bool), typeof(LiveTextBox), new PropertyMetadata(true, null));

            ValidationRulesProperty = DependencyProperty.Register("ValidationRules", typeof(IEnumerable<ValidationRule>), typeof(LiveTextBox), new UIPropertyMetadata((new List<ValidationRule>(0)).AsEnumerable<ValidationRule>(), new PropertyChangedCallback(OnValidationRulesPropertyChanged)));

            LiveValidationSchemeProperty = DependencyProperty.Register("ValidationScheme", typeof(ValidationScheme), typeof(LiveTextBox), new UIPropertyMetadata(ValidationScheme.None));

            // Read-only properties are registered through a key so that only this class can set
            // them. The public DependencyProperty taken from the key is what bindings and styles
            // use.
            ShowInvalidCharacterPopupPropertyKey = DependencyProperty.RegisterReadOnly("ShowInvalidCharacterPopup", typeof(bool), typeof(LiveTextBox), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnShowInvalidCharacterPopupPropertyChanged)));
            ShowInvalidCharacterPopupProperty = ShowInvalidCharacterPopupPropertyKey.DependencyProperty;

            HasMultipleErrorsPropertyKey = DependencyProperty.RegisterReadOnly("HasMultipleErrors", typeof(bool), typeof(LiveTextBox), new FrameworkPropertyMetadata(false));
            HasMultipleErrorsProperty = HasMultipleErrorsPropertyKey.DependencyProperty;

            HasErrorsPropertyKey = DependencyProperty.RegisterReadOnly("HasErrors", typeof(bool), typeof(LiveTextBox), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnHasErrorsPropertyChanged)));
            HasErrorsProperty = HasErrorsPropertyKey.DependencyProperty;

            ErrorsPropertyKey = DependencyProperty.RegisterReadOnly("Errors", typeof(IEnumerable<string>), typeof(LiveTextBox), new FrameworkPropertyMetadata((new List<string>()).AsEnumerable<string>()));
            ErrorsProperty = ErrorsPropertyKey.DependencyProperty;

            InvalidCharacterFontFamilyProperty = DependencyProperty.Register("InvalidCharacterFontFamily", typeof(FontFamily), typeof(LiveTextBox), new UIPropertyMetadata(new FontFamily("Tahoma")));
            InvalidCharacterFontSizeProperty = DependencyProperty.Register("InvalidCharacterFontSize", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(11.5D));
            InvalidCharacterBorderBrushProperty = DependencyProperty.Register("InvalidCharacterBorderBrush", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            InvalidCharacterForegroundProperty = DependencyProperty.Register("InvalidCharacterForeground", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            InvalidCharacterBackgroundProperty = DependencyProperty.Register("InvalidCharacterBackground", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 222, 223, 235))));
            InvalidCharacterErrorMessageProperty = DependencyProperty.Register("InvalidCharacterErrorMessage", typeof(string), typeof(LiveTextBox), new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnInvalidCharacterErrorMessagePropertyChanged)));

            // The change callback only runs when a value is actually set. The default of 5000 is
            // therefore never range-checked, and InitTimer picks it up directly.
            InvalidCharacterTimeoutProperty = DependencyProperty.Register("InvalidCharacterTimeout", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(DEFAULT_TIMER_VALUE, new PropertyChangedCallback(OnInvalidCharacterTimeoutPropertyChanged)));

            InvalidCharacterHorizontalOffsetProperty = DependencyProperty.Register("InvalidCharacterHorizontalOffset", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(0.0));
            InvalidCharacterVerticalOffsetProperty = DependencyProperty.Register("InvalidCharacterVerticalOffset", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(-6.0));

            ErrorBorderBrushProperty = DependencyProperty.Register("ErrorBorderBrush", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            ErrorBackgroundProperty = DependencyProperty.Register("ErrorBackground", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(Colors.White)));
            ErrorForegroundProperty = DependencyProperty.Register("ErrorForeground", typeof(Brush), typeof(LiveTextBox), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            ErrorFontSizeProperty = DependencyProperty.Register("ErrorFontSize", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(11.5D));

            ErrorHorizontalOffsetProperty = DependencyProperty.Register("ErrorHorizontalOffset", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(-10.0));
            ErrorVerticalOffsetProperty = DependencyProperty.Register("ErrorVerticalOffset", typeof(double), typeof(LiveTextBox), new UIPropertyMetadata(-7.0));

            ErrorFontFamilyProperty = DependencyProperty.Register("ErrorFontFamily", typeof(FontFamily), typeof(LiveTextBox), new UIPropertyMetadata(new FontFamily("Tahoma")));

            // Binds two-way by default, so a binding on IsRequired writes back to its source
            // without the binding having to say Mode=TwoWay.
            IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof(bool), typeof(LiveTextBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnIsRequiredChanged)));
            ValidatorProperty = DependencyProperty.Register("Validator", typeof(IValidationableVM), typeof(LiveTextBox), new UIPropertyMetadata(null, new PropertyChangedCallback(OnValidatorChanged)));

            ErrorsChangedEvent = EventManager.RegisterRoutedEvent("ErrorsChanged", RoutingStrategy.Bubble, typeof(ErrorsChangedRoutedEventHandler), typeof(LiveTextBox));
            InvalidInputCharReceivedEvent = EventManager.RegisterRoutedEvent("InvalidInputCharReceived", RoutingStrategy.Bubble, typeof(InvalidInputCharRoutedEventHandler), typeof(LiveTextBox));
            MaxLengthReceivedEvent = EventManager.RegisterRoutedEvent("MaxLengthReceived", RoutingStrategy.Bubble, typeof(MaxLengthReceivedRoutedEventHandler), typeof(LiveTextBox));


            DefaultStyleKeyProperty.OverrideMetadata(typeof(LiveTextBox), new FrameworkPropertyMetadata(typeof(LiveTextBox)));

        }

        /// <summary>
        /// Creates the timer before any property callback can touch _timer. It also hooks
        /// PreviewExecuted for commands, so a paste from the context menu or from a command binding
        /// is screened by OnPasteCommand, not only Ctrl+V typed into the box.
        /// </summary>
        public LiveTextBox()
        {
            InitTimer();
            CommandManager.AddPreviewExecutedHandler(this, new ExecutedRoutedEventHandler(OnPasteCommand));
        }

        #endregion

        #region Timer Methods

        /// <summary>
        /// Queues a stop and then creates a fresh timer with the current InvalidCharacterTimeout.
        /// The queued StopTimer reads _timer when it runs on the dispatcher, so it acts on the new
        /// timer and not a null one.
        /// </summary>
        private void InitTimer()
        {
            
            StopTimer();

            _timer = new System.Timers.Timer();
            _timer.Interval = InvalidCharacterTimeout;
            _timer.Enabled = false;

            // System.Timers.Timer raises Elapsed on a thread-pool thread. StopTimer marshals its
            // work to the dispatcher, which is why it can safely touch the dependency property
            // from here.
            _timer.Elapsed += (s, e) =>
            {
                StopTimer();
            };
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Owner and the template-part properties are filled in OnApplyTemplate. They stay null
        /// before the template is applied, or when the template lacks a part or the top of the
        /// visual tree is not a Window.
        /// </summary>
        protected Window Owner { get; private set; }

        /// <summary>
        /// Left at the enum default, UpdateSourceTrigger.Default, when Text has no binding. In that
        /// case OnLostFocus does the validating and OnTextChanged does none.
        /// </summary>
        protected System.Windows.Data.UpdateSourceTrigger SourceTrigger { get; private set; }

        protected ScrollViewer Host { get; private set; }

        protected Image ErrorImage { get; private set; }

        protected Border TextBoxBorder { get; private set; }

        protected Popup PopupErrors { get; private set; }

        protected Popup PopupInvalidCharacters { get; private set; }
        #endregion

        /// <summary>
        /// Holding Alt makes WPF report Key.System for the key press. Either that or a physically
        /// held Alt key is treated as an attempt to type an Alt-code or glyph character, and the
        /// name schemes and the address schemes block it.
        /// </summary>
        protected bool IsUserTryingToEnterGlyphCharacters(Key k)
        {
            if (k == Key.System || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as "V with left Ctrl, or V with
        /// right Ctrl". The same pattern is used by the other shortcut helpers below.
        /// </summary>
        protected bool IsPastingKeyboardInput(Key k)
        {
            if (k == Key.V && Keyboard.IsKeyDown(Key.LeftCtrl) || k == Key.V && Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return true;
            }
            return false;
        }

        protected bool IsCuttingOrCopying(Key k)
        {
            if ((k == Key.C || k == Key.X) && Keyboard.IsKeyDown(Key.LeftCtrl) || (k == Key.C || k == Key.X) && Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return true;
            }
            return false;
        }

        protected bool IsUndoing(Key k)
        {
            if (k == Key.Z && Keyboard.IsKeyDown(Key.LeftCtrl) || k == Key.Z && Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return true;
            }
            return false;
        }

        protected bool IsSelectingAll(Key k)
        {
            if (k == Key.A && Keyboard.IsKeyDown(Key.LeftCtrl) || k == Key.A && Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the clipboard text must not be pasted: any character is in
        /// invalidChars, or AcceptOnlyASCIICharacters is on and a character above 127 appears. For
        /// example, with invalidChars {'/'} and clipboard "a/b", 'a' passes and '/' returns true. A
        /// null list returns false at once. With an empty list and ASCII-only off, the loop is
        /// skipped and the paste is allowed. Empty or non-text clipboard content is also allowed.
        /// </summary>
        protected bool DeclinePasteCommandAction(char[] invalidChars)
        {
            _IsNonEnglishChar = false;
            if (invalidChars == null)
            {
                return false;
            }
            if (Clipboard.ContainsText(TextDataFormat.Text))
            {
                string cbContents = Clipboard.GetText(TextDataFormat.UnicodeText);
                if (!string.IsNullOrEmpty(cbContents))
                {
                    var chars = cbContents.ToArray<char>();
                    if (invalidChars.Length > 0 || this.AcceptOnlyASCIICharacters)
                    {
                        foreach (var bit in chars)
                        {
                            // Each character is first tested against the list and then flagged if
                            // it is non-ASCII. Once _IsNonEnglishChar is set it stays set, so with
                            // ASCII-only on the scan stops at the first character above 127.
                            var res = invalidChars.Any(c => c == bit);
                            if (bit > 127)
                            {
                                _IsNonEnglishChar = true;
                            }
                            if (res == true)
                            {
                                return true;
                            }
                            else if (_IsNonEnglishChar == true && this.AcceptOnlyASCIICharacters == true)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        #region Internal Properties

       

        /// <summary>
        /// Lazily creates the 21-key list on first read and returns the same list afterwards.
        /// OnPreviewKeyDown consults it only for the port schemes, to decide which control keys
        /// skip the digit-only test.
        /// </summary>
        internal static List<Key> ExclusionKeysStatic
        {
            get
            {
                if (_exclusionKeys == null)
                {
                    _exclusionKeys = new List<Key>(21);
                    _exclusionKeys.Add(Key.RightCtrl);
                    _exclusionKeys.Add(Key.LeftCtrl);
                    _exclusionKeys.Add(Key.Up);
                    _exclusionKeys.Add(Key.Left);
                    _exclusionKeys.Add(Key.Right);
                    _exclusionKeys.Add(Key.Down);
                    _exclusionKeys.Add(Key.Delete);
                    _exclusionKeys.Add(Key.Home);
                    _exclusionKeys.Add(Key.End);
                    _exclusionKeys.Add(Key.Back);
                    _exclusionKeys.Add(Key.Tab);
                    _exclusionKeys.Add(Key.Return);
                    _exclusionKeys.Add(Key.Escape);
                    _exclusionKeys.Add(Key.Capital);
                    _exclusionKeys.Add(Key.Insert);
                    _exclusionKeys.Add(Key.Next); //PAGE_DOWN
                    _exclusionKeys.Add(Key.Prior); //PAGE_UP
                    _exclusionKeys.Add(Key.Apps); //APP_KEY
                    _exclusionKeys.Add(Key.Pause);
                    _exclusionKeys.Add(Key.LWin);
                    _exclusionKeys.Add(Key.RWin);
                }
                return _exclusionKeys;
            }
        }

        #endregion

        #region Dependency Properties

       
        public char[] InvalidCharacters
        {
            get { return (char[])GetValue(InvalidCharactersProperty); }
            set { SetValue(InvalidCharactersProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharactersProperty;


       
        public bool AcceptOnlyASCIICharacters
        {
            get { return (bool)GetValue(AcceptOnlyASCIICharactersProperty); }
            set { SetValue(AcceptOnlyASCIICharactersProperty, value); }
        }

        public static readonly DependencyProperty AcceptOnlyASCIICharactersProperty;

        public IEnumerable<ValidationRule> ValidationRules
        {
            get { return (IEnumerable<ValidationRule>)GetValue(ValidationRulesProperty); }
            set { SetValue(ValidationRulesProperty, value); }
        }

        public static readonly DependencyProperty ValidationRulesProperty;

        /// <summary>
        /// Empty callback. Setting ValidationRules does not by itself revalidate; the next text
        /// change, lost focus or Validate call picks up the new rules.
        /// </summary>
        private static void OnValidationRulesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        public ValidationScheme ValidationScheme
        {
            get { return (ValidationScheme)GetValue(LiveValidationSchemeProperty); }
            set { SetValue(LiveValidationSchemeProperty, value); }
        }

        public static readonly DependencyProperty LiveValidationSchemeProperty;

        private static readonly DependencyPropertyKey ShowInvalidCharacterPopupPropertyKey;

        public static readonly DependencyProperty ShowInvalidCharacterPopupProperty;

        public bool ShowInvalidCharacterPopup
        {
            get { return (bool)GetValue(ShowInvalidCharacterPopupProperty); }
            private set { SetValue(ShowInvalidCharacterPopupPropertyKey, value); }
        }

        private static void OnShowInvalidCharacterPopupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        
        private static readonly DependencyPropertyKey HasMultipleErrorsPropertyKey;

        public static readonly DependencyProperty HasMultipleErrorsProperty;

        public bool HasMultipleErrors
        {
            get { return (bool)GetValue(HasMultipleErrorsProperty); }
            private set { SetValue(HasMultipleErrorsPropertyKey, value); }
        }

        private static readonly DependencyPropertyKey HasErrorsPropertyKey;

        public static readonly DependencyProperty HasErrorsProperty;

        public bool HasErrors
        {
            get { return (bool)GetValue(HasErrorsProperty); }
            private set { SetValue(HasErrorsPropertyKey, value); }
        }

        /// <summary>
        /// Fires only when HasErrors actually flips, because WPF skips change callbacks for equal
        /// values. It raises ErrorsChanged with the new state, so listeners hear about transitions
        /// and not about every validation pass.
        /// </summary>
        private static void OnHasErrorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            LiveTextBox ltb = d as LiveTextBox;
            if (ltb == null)
            {
                return;
            }
            ltb.OnErrorsChanged(new ErrorsChangedRoutedEventArgs(LiveTextBox.ErrorsChangedEvent, ltb.HasErrors));
        }

        private static readonly DependencyPropertyKey ErrorsPropertyKey;

        public static readonly DependencyProperty ErrorsProperty;

        public IEnumerable<string> Errors
        {
            get { return (IEnumerable<string>)GetValue(ErrorsProperty); }
            private set { SetValue(ErrorsPropertyKey, value); }
        }

        

        public FontFamily InvalidCharacterFontFamily
        {
            get { return (FontFamily)GetValue(InvalidCharacterFontFamilyProperty); }
            set { SetValue(InvalidCharacterFontFamilyProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterFontFamilyProperty;

        public double InvalidCharacterFontSize
        {
            get { return (double)GetValue(InvalidCharacterFontSizeProperty); }
            set { SetValue(InvalidCharacterFontSizeProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterFontSizeProperty;

        public Brush InvalidCharacterBorderBrush
        {
            get { return (Brush)GetValue(InvalidCharacterBorderBrushProperty); }
            set { SetValue(InvalidCharacterBorderBrushProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterBorderBrushProperty;

        public Brush InvalidCharacterForeground
        {
            get { return (Brush)GetValue(InvalidCharacterForegroundProperty); }
            set { SetValue(InvalidCharacterForegroundProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterForegroundProperty;

        public Brush InvalidCharacterBackground
        {
            get { return (Brush)GetValue(InvalidCharacterBackgroundProperty); }
            set { SetValue(InvalidCharacterBackgroundProperty, value); }
        }

        public static readonly DependencyProperty InvalidCharacterBackgroundProperty;

        public string InvalidCharacterErrorMessage
        {
            get { return (string)GetValue(InvalidCharacterErrorMessageProperty); }
            set { SetValue(InvalidCharacterErrorMessageProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterErrorMessageProperty;

        private static void OnInvalidCharacterErrorMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            
        }

        public double InvalidCharacterTimeout
        {
            get { return (double)GetValue(InvalidCharacterTimeoutProperty); }
            set { SetValue(InvalidCharacterTimeoutProperty, value); }
        }

        public static readonly DependencyProperty InvalidCharacterTimeoutProperty;

        /// <summary>
        /// Out-of-range values are corrected and then rejected with an exception. For example,
        /// setting 500 first sets the property to 1000, which re-enters this callback, passes the
        /// range check and sets the timer interval to 1000. The outer call then throws
        /// ArgumentOutOfRangeException. A value of 3000 just becomes the new interval. This depends
        /// on _timer already existing, which the constructor ensures.
        /// </summary>
        private static void OnInvalidCharacterTimeoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            LiveTextBox ltb = d as LiveTextBox;
            if (ltb == null)
            {
                return;
            }

            double newMS = (double)args.NewValue;
            if (newMS < MIN_TIMER_VALUE)
            {
                ltb.InvalidCharacterTimeout = MIN_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(String.Format("InvalidCharacterTimeout Minimum cannot be less than {0}", MIN_TIMER_VALUE));
            }
            else if (newMS > MAX_TIMER_VALUE)
            {
                ltb.InvalidCharacterTimeout = MAX_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(String.Format("InvalidCharacterTimeout Maximum cannot be greater than {0}", MAX_TIMER_VALUE));
            }
            // The timer's interval is only updated here and in InitTimer.
            ltb._timer.Interval = ltb.InvalidCharacterTimeout;
        }

        public double InvalidCharacterHorizontalOffset
        {
            get { return (double)GetValue(InvalidCharacterHorizontalOffsetProperty); }
            set { SetValue(InvalidCharacterHorizontalOffsetProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterHorizontalOffsetProperty;

        public double InvalidCharacterVerticalOffset
        {
            get { return (double)GetValue(InvalidCharacterVerticalOffsetProperty); }
            set { SetValue(InvalidCharacterVerticalOffsetProperty, value); }
        }
        public static readonly DependencyProperty InvalidCharacterVerticalOffsetProperty;

        public Brush ErrorBorderBrush
        {
            get { return (Brush)GetValue(ErrorBorderBrushProperty); }
            set { SetValue(ErrorBorderBrushProperty, value); }
        }
        public static readonly DependencyProperty ErrorBorderBrushProperty;

        public Brush ErrorBackground
        {
            get { return (Brush)GetValue(ErrorBackgroundProperty); }
            set { SetValue(ErrorBackgroundProperty, value); }
        }
        public static readonly DependencyProperty ErrorBackgroundProperty;

        public Brush ErrorForeground
        {
            get { return (Brush)GetValue(ErrorForegroundProperty); }
            set { SetValue(ErrorForegroundProperty, value); }
        }
        public static readonly DependencyProperty ErrorForegroundProperty;

        public double ErrorFontSize
        {
            get { return (double)GetValue(ErrorFontSizeProperty); }
            set { SetValue(ErrorFontSizeProperty, value); }
        }
        public static readonly DependencyProperty ErrorFontSizeProperty;

        public double ErrorHorizontalOffset
        {
            get { return (double)GetValue(ErrorHorizontalOffsetProperty); }
            set { SetValue(ErrorHorizontalOffsetProperty, value); }
        }
        public static readonly DependencyProperty ErrorHorizontalOffsetProperty;

        public double ErrorVerticalOffset
        {
            get { return (double)GetValue(ErrorVerticalOffsetProperty); }
            set { SetValue(ErrorVerticalOffsetProperty, value); }
        }
        public static readonly DependencyProperty ErrorVerticalOffsetProperty;

        public FontFamily ErrorFontFamily
        {
            get { return (FontFamily)GetValue(ErrorFontFamilyProperty); }
            set { SetValue(ErrorFontFamilyProperty, value); }
        }
        public static readonly DependencyProperty ErrorFontFamilyProperty;

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
        public static readonly DependencyProperty IsRequiredProperty;

        private static void OnIsRequiredChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
             }
      
        public IValidationableVM Validator
        {
            get { return (IValidationableVM)GetValue(ValidatorProperty); }
            set { SetValue(ValidatorProperty, value); }
        }
        public static readonly DependencyProperty ValidatorProperty;

        /// <summary>
        /// Whenever a non-null IValidationableVM is assigned, it is handed this control through
        /// SetValidator, so the view model can call Validate, SuspendErrors or ResumeErrors on it.
        /// A null assignment does nothing.
        /// </summary>
        private static void OnValidatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ILiveValidationable ltb = d as ILiveValidationable;
            if (args.NewValue != null && ltb != null)
            {
                IValidationableVM vm = args.NewValue as IValidationableVM;
                if (vm != null)
                {
                    vm.SetValidator(ltb);
                }
            }
        }

        #endregion

        #region Routed Events

        /// <summary>
        /// The property changed event will give you a chance to fire the ErrorsChanged event.
        /// </summary>
        public static readonly RoutedEvent ErrorsChangedEvent;

        #region add / remove ErrorsChanged

        public event ErrorsChangedRoutedEventHandler ErrorsChanged
        {
            add { AddHandler(ErrorsChangedEvent, value); }
            remove { RemoveHandler(ErrorsChangedEvent, value); }
        }


        #endregion



        /// <summary>
        /// Raised by HandleInvalidCharacters before it picks a message. A handler can set
        /// UseCustomMessage and CustomMessage on the args to replace the built-in text.
        /// </summary>
        public static readonly RoutedEvent InvalidInputCharReceivedEvent;

        #region add / remove InvalidInputCharReceivedEvent

        public event InvalidInputCharRoutedEventHandler InvalidInputCharReceived
        {
            add { AddHandler(InvalidInputCharReceivedEvent, value); }
            remove { RemoveHandler(InvalidInputCharReceivedEvent, value); }
        }


        #endregion


        /// <summary>
        /// Raised by GetMaxLengthMessage before the message is built, so a handler can supply its
        /// own text through the CustomMessageRoutedEventArgs.
        /// </summary>
        public static readonly RoutedEvent MaxLengthReceivedEvent;

        #region add / remove MaxLengthReceivedEvent

        public event MaxLengthReceivedRoutedEventHandler MaxLengthReceived
        {
            add { AddHandler(MaxLengthReceivedEvent, value); }
            remove { RemoveHandler(MaxLengthReceivedEvent, value); }
        }


        #endregion
        #endregion

        #region Overridden

        /// <summary>
        /// Validates on each edit only when the Text binding updates on PropertyChanged. An empty
        /// box that is not required clears all errors and hides the popup instead of running the
        /// rules. Otherwise GetErrorDescriptions is called for its side effect of updating
        /// HasErrors, HasMultipleErrors and Errors.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (SourceTrigger == UpdateSourceTrigger.PropertyChanged)
            {
                if (Text.Length == 0 && !IsRequired)
                {
                    SuspendErrors();
                    return;
                }
                IEnumerable<string> errors = GetErrorDescriptions();
            }
        }

        /// <summary>
        /// Decides whether to swallow a key before the TextBox sees it. wasHandled starts as "the
        /// key's character is in InvalidCharacters". The scheme-specific branches can then replace
        /// it, and the ASCII check can force it true. The result becomes e.Handled, drives the
        /// popup message and timer, and gates the call to the base handler.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            _IsNonEnglishChar = false;
            bool wasHandled = false;
            char input = KeyboardInput.GetCharFromKey(e.Key);
            
            // A null list is replaced with an empty array here. Later code, including
            // GetInvalidCharactersForDisplay, can therefore enumerate InvalidCharacters without a
            // null check.
            if (InvalidCharacters == null)
                InvalidCharacters = new char[] { };

            wasHandled = InvalidCharacters.Any(c => c == input);

            int i = 0;
            // The port schemes accept digits only. A printable character is blocked when
            // int.TryParse fails on it, so '7' passes and 'a' is blocked, and this replaces the
            // InvalidCharacters result. A control character that is not already blocked and not an
            // exclusion key goes through the shortcut checks, and anything else fails the parse
            // and is blocked.
            if (this.ValidationScheme == ValidationScheme.TelnetPort || this.ValidationScheme == ValidationScheme.StartingPort)
            {
                if (!char.IsControl(input))
                {
                    wasHandled = !int.TryParse(input.ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out i);
                }
                else if (wasHandled == false && !ExclusionKeysStatic.Any(k => k == e.Key))
                {
                    if (IsPastingKeyboardInput(e.Key))
                    {
                        // Any of these letters or symbols in the clipboard declines the paste, so
                        // only text made of other characters, such as digits, goes through. This
                        // list lacks the period, double quote, backslash and pipe that
                        // OnPasteCommand's list includes.
                        var allowAllKeys = new List<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#$%^&*()_+=-`~[]{};':<>,/? ".ToCharArray()).ToArray();
                        wasHandled = DeclinePasteCommandAction(allowAllKeys);
                    }
                    else if (!IsCuttingOrCopying(e.Key) && !IsUndoing(e.Key) && !IsSelectingAll(e.Key))
                    {
                        wasHandled = !int.TryParse(input.ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out i);
                    }
                }
            }
            else if (this.ValidationScheme == ValidationScheme.PresetName || this.ValidationScheme == ValidationScheme.InputName || this.ValidationScheme == ValidationScheme.FileName || this.ValidationScheme == ValidationScheme.OutputName)
            {
                // For the name schemes a space is refused in three cases: at position 0 with no
                // selection, when the existing text is empty or only whitespace, or when the whole
                // text is selected. In the last case the text is also cleared. For example, with
                // "abc" fully selected, Space empties the box instead of replacing it with a
                // space. These early returns skip HandleInvalidCharacters, so no popup is shown.
                if (e.Key == Key.Space)
                {
                    if (wasHandled == false)
                    {
                        #region Prevent blank space issue
                        if (this.CaretIndex == 0 && this.SelectionLength == 0)
                        {
                            e.Handled = true;
                            return;
                        }

                        string input_ = string.Empty;
                        if (!String.IsNullOrEmpty(Text))
                        {
                            input_ = Text.Trim();
                        }

                        if (input_ == string.Empty)
                        {
                            e.Handled = true;
                            return;
                        }

                        if (this.SelectionLength == this.Text.Length && this.Text.Length > 0)
                        {
                            e.Handled = true;
                            wasHandled = true;
                            this.CaretIndex = 0;
                            this.Text = string.Empty;
                            return;
                        }
                        #endregion
                    }
                }
                // Ctrl+V is screened against InvalidCharacters. The result overwrites any earlier
                // wasHandled, so it decides alone whether the keystroke goes through. The paste
                // command itself is still checked again by OnPasteCommand.
                if (IsPastingKeyboardInput(e.Key))
                {
                    wasHandled = DeclinePasteCommandAction(InvalidCharacters);
                }

                else if (IsUserTryingToEnterGlyphCharacters(e.Key))
                {
                    wasHandled = true;
                }
            }

            else if (this.ValidationScheme == ValidationScheme.IPv4Address || this.ValidationScheme == ValidationScheme.Subnet ||
                  this.ValidationScheme == ValidationScheme.Gateway || this.ValidationScheme == ValidationScheme.Dns ||
                  this.ValidationScheme == ValidationScheme.HostNameOrIPv4Address || this.ValidationScheme == ValidationScheme.DnsOrIPv4Address || this.ValidationScheme == ValidationScheme.HostName)
            {
                if (IsPastingKeyboardInput(e.Key))
                {
                    wasHandled = DeclinePasteCommandAction(InvalidCharacters);
                }
                else if (IsUserTryingToEnterGlyphCharacters(e.Key))
                {
                    wasHandled = true;
                }              
            }

            // Applies to every scheme after the branches above. A character above 127 is blocked
            // whatever they decided, and the flag set here makes HandleInvalidCharacters show the
            // non-English message.
            if (AcceptOnlyASCIICharacters == true && input > 127)
            {
                _IsNonEnglishChar = true;
                wasHandled = true;
            }

            e.Handled = wasHandled;

            // Runs for both outcomes: a blocked key shows the invalid-character popup, and an
            // allowed key either shows the max-length message or hides the popup.
            HandleInvalidCharacters(wasHandled, input);

            if (wasHandled == false)
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Caches the named template parts, which are null when missing because of the "as" casts.
        /// It also records the Text binding's UpdateSourceTrigger and forces a MaxLength for some
        /// schemes. Each time the template is applied, it then hooks the owning window's
        /// LocationChanged.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Host = GetTemplateChild("PART_ContentHost") as ScrollViewer;
            ErrorImage = GetTemplateChild("PART_ErrorImage") as Image;
            PopupErrors = GetTemplateChild("PART_PopupErrors") as Popup;
            PopupInvalidCharacters = GetTemplateChild("PART_PopupInvalidCharacters") as Popup;
            TextBoxBorder = GetTemplateChild("PART_TextBoxBorder") as Border;

            BindingExpression expression = GetBindingExpression(TextBox.TextProperty);
            if (expression != null)
            {
                Binding b = expression.ParentBinding;
                if (b != null)
                {
                    SourceTrigger = b.UpdateSourceTrigger;
                }
            }

            // IPv4Address, Subnet and Dns always get 15, overriding any value set in markup.
            // Gateway gets 15 only when MaxLength is still 0, which means no limit. The combined
            // host or DNS schemes get 63 and the port schemes get 5. Other schemes keep whatever
            // MaxLength was set.
            if (this.ValidationScheme == ValidationScheme.IPv4Address || this.ValidationScheme == ValidationScheme.Subnet ||
                this.ValidationScheme == ValidationScheme.Dns || (this.ValidationScheme == ValidationScheme.Gateway && MaxLength == 0))
            {
                MaxLength = 15;
            }
            else if (this.ValidationScheme == ValidationScheme.HostNameOrIPv4Address || this.ValidationScheme == ValidationScheme.DnsOrIPv4Address)
            {
                MaxLength = 63;
            }
            else if (this.ValidationScheme == ValidationScheme.TelnetPort || this.ValidationScheme == ValidationScheme.StartingPort)
            {
                MaxLength = 5;
            }

            FindAndSubscribeToOwnerWindowLocationChanged();
        }

        /// <summary>
        /// A Popup does not follow its placement target when the window moves. Changing
        /// HorizontalOffset makes it recompute its position, and restoring the old value leaves the
        /// offset unchanged, so an open error popup moves with the window.
        /// </summary>
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            if (PopupErrors == null)
            {
                return;
            }

            if (PopupErrors.IsOpen)
            {
                double currentHozOffset = PopupErrors.HorizontalOffset;
                PopupErrors.HorizontalOffset = (currentHozOffset + 1);
                PopupErrors.HorizontalOffset = currentHozOffset;
            }
        }

        /// <summary>
        /// The work is deferred to Background priority so it runs after focus has settled on the
        /// new element.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
            {
                // For lost-focus or default triggers, an empty box that is not required is checked
                // against the rules first. Errors are cleared only if the rules pass with no
                // messages. Any other case runs ResumeErrors, which validates and publishes the
                // result.
                if (SourceTrigger == UpdateSourceTrigger.Default || SourceTrigger == UpdateSourceTrigger.LostFocus)
                {
                    if (this.Text.Length == 0 && !IsRequired)
                    {
                        Tuple<bool, List<string>> result = Validate(this.ValidationRules);
                        if (result.Item1 == true && result.Item2.Count == 0) // valid with nothing in text box. IsRequired == false.               
                        {
                            SuspendErrors();
                        }
                        else
                        {
                            ResumeErrors();
                        }
                    }
                    else
                        ResumeErrors();
                }
                else 
                {
                    // For other triggers the popup is hidden only when the box and its content
                    // host, error popup and border all lack focus. If any template part is
                    // missing, the popup is left as it is.
                    if (this.Host != null && this.PopupErrors != null && this.TextBoxBorder != null && 
                        !this.Host.IsFocused && !this.PopupErrors.IsFocused && !this.TextBoxBorder.IsFocused && !IsFocused)
                    {
                        StopTimer();
                    }
                }
            }));
           
        }

        #endregion
        
        #region Not Overridden
        

        /// <summary>
        /// Climbs the visual tree to its root. If the control has no visual parent yet, it returns
        /// the control itself, and the "as Window" cast in the caller then yields null.
        /// </summary>
        private DependencyObject GetTopParent(DependencyObject current)
        {
            while (VisualTreeHelper.GetParent(current) != null)
            {
                current = VisualTreeHelper.GetParent(current);
            }
            return current;
        }

        private void FindAndSubscribeToOwnerWindowLocationChanged()
        {
            DependencyObject topParent = GetTopParent(this);

            if (topParent != null)
            {
                Owner = topParent as Window;
                if (Owner != null)
                {
                    // Removing before adding keeps a single subscription when OnApplyTemplate runs
                    // more than once for the same window.
                    Owner.LocationChanged -= Owner_LocationChanged;
                    Owner.LocationChanged += Owner_LocationChanged;
                }
            }
        }

        /// <summary>
        /// Reads a public instance property by name through reflection. It returns null when the
        /// object is null or has no such property, which lets ProcessErrors work with rule types
        /// that have no CustomMessage.
        /// </summary>
        private object GetPropValue(object src, string propName)
        {
            if (src == null) return null;
            System.Reflection.PropertyInfo info = src.GetType().GetProperty(propName);
            if (info != null)
                return info.GetValue(src, null);
            return null;
        }

        /// <summary>
        /// Builds the message list for one failed rule. A non-empty CustomMessage property on the
        /// rule wins over the result's ErrorContent, and the chosen text is split on delim with
        /// empty pieces dropped. When neither source gives text, the list is empty, so the failure
        /// adds no message and Validate will count the rules as passing.
        /// </summary>
        private List<string> ProcessErrors(ValidationRule r, ValidationResult result)
        {
            List<string> errors = new List<string>();

            string errorContent = (string)GetPropValue(r, "CustomMessage");
            if (string.IsNullOrEmpty(errorContent))
            {
                if (result != null)
                {
                    if (result.ErrorContent != null)
                    {
                        errorContent = result.ErrorContent.ToString();
                    }
                }
            }

            if (string.IsNullOrEmpty(errorContent))
            {
                return errors;
            }

            foreach (string content in errorContent.Split(delim, StringSplitOptions.RemoveEmptyEntries))
            {
                errors.Add(content);
            }

            return errors;
        }

        /// <summary>
        /// Raises MaxLengthReceived first, so a handler can ask for its own text through
        /// UseCustomMessage and CustomMessage. Otherwise it formats a resource string with a
        /// per-scheme label and the current MaxLength. The port schemes and the default case use
        /// formats that take only the length.
        /// </summary>
        private string GetMaxLengthMessage(char input)
        {
            CustomMessageRoutedEventArgs e = new CustomMessageRoutedEventArgs(LiveTextBox.MaxLengthReceivedEvent);
            this.OnMaxLengthReceived(e);
            switch (this.ValidationScheme)
            {
                case ValidationScheme.FileName:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_FileName, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.OutputName:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_OutputName, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.InputName:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_InputName, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.PresetName:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_PresetName, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.IPv4Address:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_IPAddress, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.Subnet:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_Subnet, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.Gateway:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_Gateway, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.HostName:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_DeviceOrHostName, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.Dns:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_WebAddress, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.HostNameOrIPv4Address:
                    {
                        // The first character of the existing text decides which kind of value is
                        // being typed, and the typed character is used only when the box is empty.
                        // For example, "10.1" gives the IP address message and "host" gives the
                        // host-name message.
                        if (this.Text.Length > 0)
                        {
                            input = this.Text.ToCharArray()[0];
                        }
                        if (!char.IsNumber(input))
                        {
                            if (e.UseCustomMessage == false)
                            {
                                return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_DeviceOrHostName, this.MaxLength));
                            }
                            return (e.CustomMessage);
                        }
                        else
                        {
                            if (e.UseCustomMessage == false)
                            {
                                return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_IPAddress, this.MaxLength));
                            }
                            return (e.CustomMessage);
                        }
                    }
                case ValidationScheme.DnsOrIPv4Address:
                    {
                        if (this.Text.Length > 0)
                        {
                            input = this.Text.ToCharArray()[0];
                        }
                        if (!char.IsNumber(input))
                        {
                            if (e.UseCustomMessage == false)
                            {
                                return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_WebAddress, this.MaxLength));
                            }
                            return (e.CustomMessage);
                        }
                        else
                        {
                            if (e.UseCustomMessage == false)
                            {
                                return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLength_WithPeriods, Lanterex.Windows.Controls.Properties.Resources.Fixed_IPAddress, this.MaxLength));
                            }
                            return (e.CustomMessage);
                        }
                    }
                case ValidationScheme.Password:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthError, Lanterex.Windows.Controls.Properties.Resources.Fixed_Password, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.TelnetPort:
                case ValidationScheme.StartingPort:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_MaxLengthChars, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
                case ValidationScheme.None:
                default:
                    {
                        if (e.UseCustomMessage == false)
                        {
                            return (string.Format(Lanterex.Windows.Controls.Properties.Resources.Fixed_FieldMaxLength, this.MaxLength));
                        }
                        return (e.CustomMessage);
                    }
            }
        }

        /// <summary>
        /// Places the invalid-character popup near the caret. It measures the text before
        /// SelectionStart in the control's font and subtracts 12. For example, a measured width of
        /// 80 in a 200-wide box gives an offset of 68. A width of 250 is first clamped to 188,
        /// giving 176. Any exception leaves the previous offset unchanged.
        /// </summary>
        private void UpdateHorizontalOffestFromHandleIssue()
        {
            try
            {
                string essentialCompairson = this.Text.Substring(0, this.SelectionStart);
                Size s = MeasureString(essentialCompairson);
                double width = s.Width;
                if (width > this.ActualWidth)
                {
                    width = (this.ActualWidth - 12);
                }
                this.InvalidCharacterHorizontalOffset = (width - 12);
            }
            catch { }
        }

        /// <summary>
        /// Triggers when the text is already at MaxLength and a printable character arrives. For
        /// example, with MaxLength 5 and text "12345", typing '6' sets the max-length message.
        /// MaxLength 0 means no limit and never triggers. Only the message and popup are handled
        /// here; the TextBox's own MaxLength is what stops the extra character.
        /// </summary>
        private bool HandleMaxLength(char input)
        {
            if (this.Text.Length >= this.MaxLength && this.MaxLength > 0 && !char.IsControl(input))
            {
                this.SetValue(InvalidCharacterErrorMessageProperty, GetMaxLengthMessage(input));
                UpdateHorizontalOffestFromHandleIssue();
                return true; // handled
            }
            else
            {
                return false; // NOT handled
            }
        }

        /// <summary>
        /// Uses the same typeface and size as the control, so the measured width matches where the
        /// caret sits in the rendered text.
        /// </summary>
        private Size MeasureString(string candidate)
        {
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                this.FontSize,
                Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// For a blocked key it raises InvalidInputCharReceived, repositions the popup, writes the
        /// message and starts the timer. The event must come first because the message branches
        /// read UseCustomMessage from the same args. For an allowed key it either reports max
        /// length or hides the popup.
        /// </summary>
        private void HandleInvalidCharacters(bool handled, char input)
        {
            if (handled == true)
            {
                InvalidInputCharRoutedEventArgs invalidInputArg = new InvalidInputCharRoutedEventArgs(LiveTextBox.InvalidInputCharReceivedEvent, input, string.Empty);
                this.OnInvalidInputCharReceived(invalidInputArg);
                
                #region Handle Censored Message
                UpdateHorizontalOffestFromHandleIssue();

                // The non-English message takes priority over every scheme message and ignores any
                // custom message from the event.
                if (_IsNonEnglishChar == true && this.AcceptOnlyASCIICharacters == true)
                {
                    this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Fixed_NonEnglishKeyboardChars);
                }
                else
                {
                    switch (this.ValidationScheme)
                    {
                        case ValidationScheme.FileName:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_InvalidChars, Lanterex.Windows.Controls.Properties.Resources.Fixed_FileName, GetInvalidCharactersForDisplay()));
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.OutputName:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_InvalidChars, Lanterex.Windows.Controls.Properties.Resources.Fixed_OutputName, GetInvalidCharactersForDisplay()));
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.InputName:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_InvalidChars, Lanterex.Windows.Controls.Properties.Resources.Fixed_InputName, GetInvalidCharactersForDisplay()));
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.PresetName:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_InvalidChars, Lanterex.Windows.Controls.Properties.Resources.Fixed_PresetName, GetInvalidCharactersForDisplay()));
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.Dns:
                        case ValidationScheme.IPv4Address:
                        case ValidationScheme.Subnet:
                        case ValidationScheme.Gateway:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Validation_OnlyNosAndPeriodsAllowed);
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.HostNameOrIPv4Address:
                        case ValidationScheme.DnsOrIPv4Address:
                            {
                                // As in GetMaxLengthMessage, the first character of the existing
                                // text, or the typed character when the box is empty, decides
                                // whether the letters-and-hyphens message or the
                                // numbers-and-periods message is shown.
                                if (this.Text.Length > 0)
                                {
                                    input = this.Text.ToCharArray()[0];
                                }
                                if (!char.IsNumber(input))
                                {
                                    if (invalidInputArg.UseCustomMessage == false)
                                    {
                                        this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Validation_LettersNosPeriodsHyphenAllowed);
                                    }
                                    else
                                    {
                                        this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                    }
                                }
                                else
                                {
                                    if (invalidInputArg.UseCustomMessage == false)
                                    {
                                        this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Validation_OnlyNosAndPeriodsAllowed);
                                    }
                                    else
                                    {
                                        this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                    }
                                }
                                break;
                            }
                        case ValidationScheme.HostName:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Validation_LettersNosHyphenAllowed);
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.TelnetPort:
                        case ValidationScheme.StartingPort:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, Lanterex.Windows.Controls.Properties.Resources.Validation_OnlyNosAllowed);
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                        case ValidationScheme.None:
                        default:
                            {
                                if (invalidInputArg.UseCustomMessage == false)
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, string.Format(Lanterex.Windows.Controls.Properties.Resources.Validation_InvalidCharList, GetInvalidCharactersForDisplay()));
                                }
                                else
                                {
                                    this.SetValue(InvalidCharacterErrorMessageProperty, invalidInputArg.CustomMessage);
                                }
                                break;
                            }
                    }
                }
                #endregion

                // Shows the popup and starts the countdown. When the timer elapses, StopTimer
                // hides the popup again.
                StartTimer();
            }
            else //not handled
            {
                if (HandleMaxLength(input))
                {
                    StartTimer();
                    return;
                }
                //Example:  C, then X, then Z should automatically be handled since they are valid. Countdown should be reduced as a result.
                StopTimer();
            }
        }

        /// <summary>
        /// Runs the rules through Validate and publishes the outcome. One message sets HasErrors
        /// and leaves HasMultipleErrors false. Two or more set both and store a copy of the list in
        /// Errors. None clears all three properties. A null ValidationRules returns an empty list
        /// without touching the properties. The count is of messages, not rules, since
        /// ProcessErrors can split one rule's text into several entries.
        /// </summary>
        private IList<string> GetErrorDescriptions(bool wasHandled = false)
        {
            List<string> errors = new List<string>();

            if (ValidationRules == null)
            {
                return errors;
            }

            Tuple<bool, List<string>> result = Validate(this.ValidationRules);
            if (!result.Item1)
            {
                errors.AddRange(result.Item2);    
            }

            if (errors.Count > 0)
            {
                // Setting HasErrors from false to true fires OnHasErrorsPropertyChanged, which
                // raises ErrorsChanged. Repeated true values raise nothing.
                SetValue(HasErrorsPropertyKey, true);
                if (errors.Count > 1)
                {
                    SetValue(HasMultipleErrorsPropertyKey, true);
                    SetValue(ErrorsPropertyKey, (new List<string>(errors.AsEnumerable<string>())));
                }
                else
                {
                    SetValue(HasMultipleErrorsPropertyKey, false);
                    if (result.Item2.Count > 0)
                    {
                        SetValue(ErrorsPropertyKey, result.Item2.AsEnumerable<string>());
                    }
                    else
                    {
                        SetValue(ErrorsPropertyKey, errors.AsEnumerable<string>());
                    }                   
                }
            }
            else
            {
                SetValue(HasErrorsPropertyKey, false);
                SetValue(HasMultipleErrorsPropertyKey, false);
                SetValue(ErrorsPropertyKey, (new List<string>()).AsEnumerable<string>());
            }

            return errors;
        }

        /// <summary>
        /// Runs every rule against the current Text with the current culture and gathers the
        /// messages of the rules that fail. The bool is true exactly when no message was gathered,
        /// so a failing rule that supplies no message still counts as valid. The rules argument
        /// must not be null, because foreach over null throws; GetErrorDescriptions checks for null
        /// before calling.
        /// </summary>
        private Tuple<bool, List<string>> Validate(IEnumerable<ValidationRule> rules)
        {
            List<string> finalErrors = new List<string>();
            foreach (ValidationRule rule in rules)
            {
                var result = rule.Validate(Text, System.Globalization.CultureInfo.CurrentCulture);
                if (!result.IsValid)
                {
                    finalErrors.AddRange(ProcessErrors(rule, result));
                }
            }

            if(finalErrors.Count > 0)
            {
                return new Tuple<bool, List<string>>(false, finalErrors);
            }
            else
            {
                return new Tuple<bool, List<string>>(true, finalErrors);
            }
        }

        /// <summary>
        /// Sets the popup flag synchronously and starts the timer, so the popup appears as soon as
        /// the key is processed.
        /// </summary>
        private void StartTimer()
        {
            this.SetValue(ShowInvalidCharacterPopupPropertyKey, true);
            _timer.Enabled = true;
            _timer.Start();
        }

        /// <summary>
        /// The work is queued on the dispatcher at Background priority, so it can be called from
        /// the timer thread and takes effect after pending higher-priority UI work. A stop queued
        /// before a later StartTimer still runs afterwards.
        /// </summary>
        private void StopTimer()
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => 
            {
                _timer.Enabled = false;
                _timer.Stop();
                this.SetValue(ShowInvalidCharacterPopupPropertyKey, false);
            }));  
        }

        /// <summary>
        /// Builds the list of characters shown after the invalid-character message. It starts with
        /// two line breaks, writes each character followed by a space, and writes a space character
        /// as the word "space". For example, {'/', ' '} gives two line breaks, then "/ space ".
        /// </summary>
        private string GetInvalidCharactersForDisplay()
        {
            StringBuilder sb = new StringBuilder("\r\n\r\n");
            foreach (char c in this.InvalidCharacters)
            {
                if (c == ' ')
                {
                    sb.Append("space");
                }
                else
                {
                    sb.Append(c.ToString());
                }
                sb.Append(" ");
            }
            return (sb.ToString());
        }

        /// <summary>
        /// Setting Handled on a PreviewExecuted event cancels the paste command, so declining here
        /// stops pasted text from reaching the box. The port schemes use a fixed list of letters
        /// and symbols, and the other schemes use InvalidCharacters.
        /// </summary>
        private void OnPasteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                if (this.ValidationScheme == ValidationScheme.TelnetPort || this.ValidationScheme == ValidationScheme.StartingPort)
                {
                    var allowAllKeys = new List<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#$%^&*()_+=-`~[]{};':<>,/? .\"\\|".ToCharArray()).ToArray();
                    e.Handled = DeclinePasteCommandAction(allowAllKeys);
                }
                else
                {
                    e.Handled = DeclinePasteCommandAction(InvalidCharacters);
                }
            }
        }

        /// <summary>
        /// Protected virtual raisers let a subclass observe or replace each event before it
        /// bubbles. Callers fill the args first, and the message code reads any custom text back
        /// after RaiseEvent returns.
        /// </summary>
        protected virtual void OnErrorsChanged(ErrorsChangedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected virtual void OnInvalidInputCharReceived(InvalidInputCharRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected virtual void OnMaxLengthReceived(CustomMessageRoutedEventArgs e)
        {
            RaiseEvent(e);
        }
        #region ILiveValidationable Methods

        /// <summary>
        /// Interface accessor over the same InvalidCharacters dependency property, read-only
        /// through this member.
        /// </summary>
        public char[] InvalidChars
        {
            get { return (char[])GetValue(InvalidCharactersProperty); }
        }

        /// <summary>
        /// Writes the InvalidCharacters property, so it has the same effect as the public setter,
        /// including replacing a locally set value.
        /// </summary>
        public void SetInvalidCharacters(char[] invalidChars)
        {
            SetValue(InvalidCharactersProperty, invalidChars);
        }

        /// <summary>
        /// Publishes the current rule results and returns true when there are no messages. Any
        /// exception from a rule or from the publishing is swallowed and reported as false, which
        /// leaves the error properties as they were at the moment of failure.
        /// </summary>
        public bool Validate()
        {
            IList<string> errors = new List<string>();
            try
            {
                errors = GetErrorDescriptions();
            }
            catch (Exception)
            {
                return false;
            }
            return errors.Count == 0;
        }

        /// <summary>
        /// Clears all three error properties. If HasErrors was true, this raises ErrorsChanged with
        /// false. By default it also queues the popup to hide. Passing false keeps a visible
        /// invalid-character popup and its timer running.
        /// </summary>
        public void SuspendErrors(bool stopTimer = true)
        {
            if (stopTimer)
            {
                StopTimer();
            }

            SetValue(HasErrorsPropertyKey, false);
            SetValue(HasMultipleErrorsPropertyKey, false);
            SetValue(ErrorsPropertyKey, (new List<string>()).AsEnumerable<string>());
        }

        /// <summary>
        /// Simply revalidates, so the error properties again reflect the current text and rules
        /// after a SuspendErrors.
        /// </summary>
        public void ResumeErrors()
        {
            Validate();
        }

        #endregion

        #endregion
    }
}
