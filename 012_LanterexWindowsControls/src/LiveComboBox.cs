namespace Lanterex.Windows.Controls
{
    #region using Directives
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Lanterex.Windows.Controls.Core;
    
    #endregion

    /// <summary>
    /// Our live version of the combobox control
    /// </summary>
    // Named elements expected by this implementation of a combo box.
    [TemplatePart(Name = "PART_EditableTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_PopupErrors", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_PopupInvalidCharacters", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_TextBoxBorder", Type = typeof(Border))]
    [TemplatePart(Name = "PART_ErrorImage", Type = typeof(Image))]
    public class LiveComboBox : ComboBox, ILiveValidationable
    {
        /// <summary>
        /// Timer for hiding the invalid character popup
        /// </summary>
        private System.Timers.Timer _timer;

        /// <summary>
        /// Timer interval maximum
        /// </summary>
        private const double MAX_TIMER_VALUE = 7000;

        /// <summary>
        /// Timer default interval
        /// </summary>
        private const double DEFAULT_TIMER_VALUE = 5000;

        /// <summary>
        /// Timer interval minimum
        /// </summary>
        private const double MIN_TIMER_VALUE = 1000;

        /// <summary>
        /// Multiple error message delimiter (\r\n is just a flag value that is replaced with 
        /// Environment.NewLine during the actual parsing) because they are entered in the add
        /// error message via the resource file manager as string literals, hence they cannot 
        /// contain the actual characters \r\n otherwise, it breaks the literal for the file manager
        /// tool. The delimiter is meant for errors sent from server side calls
        /// </summary>
        private static string[] delim = { @"\r\n" };

        /// <summary>
        /// flag set when the keydown is not english character so we can appropriately define
        /// the error message to user when paste action transcode such character.
        /// Reset each of keydown pressed, if it's English char
        /// </summary>
        private bool _IsNonEnglishChar;

        /// <summary>
        /// The text box object of the editable textbox for the combobox
        /// </summary>
        private TextBox _TextBox;
    
        /// <summary>
        /// Backing store for InvalidCharactersProperty which defines the array of characters 
        /// that cannot be types into the text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharactersProperty =
            DependencyProperty.Register(
                "InvalidCharacters",
                typeof(char[]),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new char[] { }));

        /// <summary>
        /// Backing store for ValidationRulesProperty which defines the list of
        /// rules that validate the entered content of the text portion of the 
        /// combo box.
        /// </summary>
        public static readonly DependencyProperty ValidationRulesProperty =
            DependencyProperty.Register(
                "ValidationRules",
                typeof(IEnumerable<ValidationRule>),
                typeof(LiveComboBox),
                new UIPropertyMetadata(
                    new List<ValidationRule>(0).AsEnumerable(),
                    OnValidationRulesPropertyChanged));

        /// <summary>
        /// Backing store for AcceptOnlyASCIICharactersProperty
        /// </summary>
        public static readonly DependencyProperty AcceptOnlyASCIICharactersProperty =
            DependencyProperty.Register(
                "AcceptOnlyASCIICharacters",
                typeof(bool),
                typeof(LiveComboBox),
                new PropertyMetadata(true,
                                        null));

        /// <summary>
        /// Backing store for LiveValidationSchemeProperty
        /// </summary>
        public static readonly DependencyProperty LiveValidationSchemeProperty =
            DependencyProperty.Register(
                "ValidationScheme",
                typeof(ValidationScheme),
                typeof(LiveComboBox),
                new UIPropertyMetadata(ValidationScheme.None));

        /// <summary>
        /// Property key for the BooleanProperty which defines whether or not
        /// the invalid character popup should be displayed or not.
        /// </summary>
        private static readonly DependencyPropertyKey ShowInvalidCharacterPopupPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "ShowInvalidCharacterPopup",
                typeof(bool),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(
                    false,
                    OnShowInvalidCharacterPopupPropertyChanged));

        /// <summary>
        /// Back proerty of the ShowInvalidCharacterPopupPropertyKey property
        /// </summary>
        public static readonly DependencyProperty ShowInvalidCharacterPopupProperty =
            LiveComboBox.ShowInvalidCharacterPopupPropertyKey.DependencyProperty;

        /// <summary>
        /// Property key for the HasMultipleErrors property which defines whether
        /// or not the number of errors on the combo box text field is greater than one.
        /// </summary>
        private static readonly DependencyPropertyKey HasMultipleErrorsPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "HasMultipleErrors",
                typeof(bool),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Backing store for <see cref="HasMultipleErrors"/>
        /// </summary>
        public static readonly DependencyProperty HasMultipleErrorsProperty =
            LiveComboBox.HasMultipleErrorsPropertyKey.DependencyProperty;

        /// <summary>
        /// Property key for the HasErrors property which defines whether
        /// or not there are any errors on the text field of the combo box.
        /// </summary>
        private static readonly DependencyPropertyKey HasErrorsPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "HasErrors",
                typeof(bool),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(
                    false,
                    OnHasErrorsPropertyChanged));

        /// <summary>
        /// Backing store for <see cref="HasErrors"/>
        /// </summary>
        public static readonly DependencyProperty HasErrorsProperty =
            LiveComboBox.HasErrorsPropertyKey.DependencyProperty;

        /// <summary>
        /// Property key for the Errors property which is a list of error
        /// messages displayed in the warning popup window of the text
        /// textbox of the combo box.
        /// </summary>
        private static readonly DependencyPropertyKey ErrorsPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "Errors",
                typeof(IEnumerable<string>),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(
                    new List<string>().AsEnumerable()));

        /// <summary>
        /// Backing store of the <see cref="Errors"/>
        /// </summary>
        public static readonly DependencyProperty ErrorsProperty =
            LiveComboBox.ErrorsPropertyKey.DependencyProperty;

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterFontFamilyProperty =
            DependencyProperty.Register(
                "InvalidCharacterFontFamily",
                typeof(FontFamily),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new FontFamily("Tahoma")));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterFontSizeProperty =
            DependencyProperty.Register(
                "InvalidCharacterFontSize",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(11.5));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterBorderBrushProperty =
            DependencyProperty.Register(
                "InvalidCharacterBorderBrush",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterForegroundProperty =
            DependencyProperty.Register(
                "InvalidCharacterForeground",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterBackgroundProperty =
            DependencyProperty.Register(
                "InvalidCharacterBackground",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 222, 223, 235))));

        public static readonly DependencyProperty InvalidCharacterErrorMessageProperty =
            DependencyProperty.Register(
                "InvalidCharacterErrorMessage",
                typeof(string),
                typeof(LiveComboBox),
                new UIPropertyMetadata(string.Empty, OnInvalidCharacterErrorMessagePropertyChanged));

        /// <summary>
        /// Backing store for the time to wait before auto-closing (hiding) the invalid
        /// character popup.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterTimeoutProperty =
            DependencyProperty.Register(
                "InvalidCharacterTimeout",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(DEFAULT_TIMER_VALUE, OnInvalidCharacterTimeoutPropertyChanged));

        /// <summary>
        /// Backing store for the horizontal offset of the invalid character popup.
        /// Allows control over which direction the popup is shifted to along
        /// the X axis.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterHorizontalOffsetProperty =
            DependencyProperty.Register(
                "InvalidCharacterHorizontalOffset",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Backing store for the vertical offset of the invalid character popup.
        /// Allows control over which direction the popup is shifted to along
        /// the Y axis.
        /// </summary>
        public static readonly DependencyProperty InvalidCharacterVerticalOffsetProperty =
            DependencyProperty.Register(
                "InvalidCharacterVerticalOffset",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(-6.0));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty ErrorBorderBrushProperty =
            DependencyProperty.Register(
                "ErrorBorderBrush",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(
                    new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty ErrorBackgroundProperty =
            DependencyProperty.Register(
                "ErrorBackground",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(
                    new SolidColorBrush(Colors.White)));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty ErrorForegroundProperty =
            DependencyProperty.Register(
                "ErrorForeground",
                typeof(Brush),
                typeof(LiveComboBox),
                new UIPropertyMetadata(
                    new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty ErrorFontSizeProperty =
            DependencyProperty.Register(
                "ErrorFontSize",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(11.5));

        /// <summary>
        /// Backing store for the horizontal offset of the validation error popup.
        /// Allows control over which direction the popup is shifted to along
        /// the X axis.
        /// </summary>
        public static readonly DependencyProperty ErrorHorizontalOffsetProperty =
            DependencyProperty.Register(
                "ErrorHorizontalOffset",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(-10.0));

        /// <summary>
        /// Backing store for the vertical offset of the validation error popup.
        /// Allows control over which direction the popup is shifted to along
        /// the Y axis.
        /// </summary>
        public static readonly DependencyProperty ErrorVerticalOffsetProperty =
            DependencyProperty.Register(
                "ErrorVerticalOffset",
                typeof(double),
                typeof(LiveComboBox),
                new UIPropertyMetadata(-7.0));

        /// <summary>
        /// Backing store for the popup window displayed when there
        /// are validation errors from the validation rules on the 
        /// text portion of the combo box.
        /// </summary>
        public static readonly DependencyProperty ErrorFontFamilyProperty =
            DependencyProperty.Register(
                "ErrorFontFamily",
                typeof(FontFamily),
                typeof(LiveComboBox),
                new UIPropertyMetadata(new FontFamily("Tahoma")));

        /// <summary>
        /// Backing store of the IsRequired property.
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register(
                "IsRequired",
                typeof(bool),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsRequiredChanged));

        /// <summary>
        /// Backing store for MaxLength of this text box.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(int),
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxLengthPropertyChanged));

        /// <summary>
        /// Backing store for ValidatorProperty.
        /// </summary>
        public static readonly DependencyProperty ValidatorProperty =
            DependencyProperty.Register(
                "Validator",
                typeof(IValidationableVM),
                typeof(LiveComboBox),
                new UIPropertyMetadata(null,
                    OnValidatorChanged));

        /// <summary>
        /// Identifies the ErrorsChanged routed event
        /// </summary>
        public static readonly RoutedEvent ErrorsChangedEvent =
            EventManager.RegisterRoutedEvent("ErrorsChanged",
                RoutingStrategy.Bubble, typeof(ErrorsChangedRoutedEventHandler),
                typeof(LiveComboBox));

        /// <summary>
        /// Identifies the InvalidInputCharReceived routed event
        /// </summary>
        public static readonly RoutedEvent InvalidInputCharReceivedEvent =
            EventManager.RegisterRoutedEvent("InvalidInputCharReceived",
                RoutingStrategy.Bubble, typeof(InvalidInputCharRoutedEventHandler),
                typeof(LiveComboBox));

        /// <summary>
        /// Identifies the MaxLengthReceived routed event
        /// </summary>
        public static readonly RoutedEvent MaxLengthReceivedEvent =
            EventManager.RegisterRoutedEvent("MaxLengthReceived",
                RoutingStrategy.Bubble, typeof(MaxLengthReceivedRoutedEventHandler),
                typeof(LiveComboBox));

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LiveComboBox"/> class.
        /// </summary>
        public LiveComboBox()
            : base()
        {
            InitTimer();
            
            CommandManager.AddPreviewExecutedHandler(this, OnPasteCommand);
        }

        /// <summary>
        /// Initializes static members of the <see cref="LiveComboBox"/> class.
        /// </summary>
        static LiveComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(LiveComboBox),
                new FrameworkPropertyMetadata(typeof(LiveComboBox)));
        }

        #endregion Constructors

        #region Initialization
        /// <summary>
        /// Initializes the timer.
        /// </summary>
        private void InitTimer()
        {
            StopTimer();

            _timer = new System.Timers.Timer();
            _timer.Interval = InvalidCharacterTimeout;
            _timer.Enabled = false;
            _timer.Elapsed += delegate { StopTimer(); };
        }
        #endregion Initialization

        #region Properties
        /// <summary>
        /// Gets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        protected Window Owner { get; private set; }

        /// <summary>
        /// Gets the source trigger event type for the textbox.
        /// </summary>
        /// <value>
        /// The source trigger event type of the textbox.
        /// </value>
        protected UpdateSourceTrigger SourceTrigger { get; private set; }

        /// <summary>
        /// Gets or sets the text box.
        /// </summary>
        /// <value>
        /// The text box.
        /// </value>
        protected TextBox TextBox
        {
            get
            {
                return _TextBox;
            }

            set
            {
                if (_TextBox != null)
                {
                    TextBox.LostFocus -= TextBox_LostFocus;
                    TextBox.TextChanged -= TextBox_TextChanged;
                    TextBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
                }

                _TextBox = value;
                
                if (_TextBox != null)
                {
                    TextBox.LostFocus += TextBox_LostFocus;
                    TextBox.TextChanged += TextBox_TextChanged;
                    TextBox.PreviewKeyDown += TextBox_PreviewKeyDown;

                    // Initialize the maximum length
                    TextBox.MaxLength = MaxLength;
                }
            }
        }

        /// <summary>
        /// Gets or sets the error image.
        /// </summary>
        /// <value>The error image.</value>
        protected Image ErrorImage { get; private set; }

        /// <summary>
        /// Gets the text box border.
        /// </summary>
        /// <value>
        /// The text box border.
        /// </value>
        protected Border TextBoxBorder { get; private set; }

        /// <summary>
        /// Gets the error popup window.
        /// </summary>
        protected Popup ErrorPopup { get; private set; }

        /// <summary>
        /// Gets the popup invalid characters.
        /// </summary>
        protected Popup PopupInvalidCharacters { get; private set; }

        /// <summary>
        /// Gets the toggle button.
        /// </summary>
        protected ToggleButton ToggleButton { get; private set; }

        #endregion

        #region Helper Functions
        
        /// <summary>
        /// Determines whether its a Key to input Glyph (special characters)
        /// </summary>
        /// <param name="k">The key (PreviewKeyDown's argument)</param>
        /// <returns></returns>
        protected bool IsUserTryingToEnterGlyphCharacters(Key k)
        {
            return k == Key.System
            || Keyboard.IsKeyDown(Key.LeftAlt)
                || Keyboard.IsKeyDown(Key.RightAlt);
        }

        protected bool IsPastingKeyboardInput(Key k)
        {
            return ((k == Key.V && Keyboard.IsKeyDown(Key.LeftCtrl))
                || (k == Key.V && Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        protected bool IsCuttingOrCopying(Key k)
        {
            return (k == Key.C
                || (k == Key.X && Keyboard.IsKeyDown(Key.LeftCtrl))
                || (k == Key.X && Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        protected bool IsUndoing(Key k)
        {
            return ((k == Key.Z && Keyboard.IsKeyDown(Key.LeftCtrl))
                || (k == Key.Z && Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        protected bool IsSelectingAll(Key k)
        {
            return ((k == Key.A && Keyboard.IsKeyDown(Key.LeftCtrl))
                || (k == Key.A && Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        /// <summary>
        /// Determines whether [is valid paste command action] [the specified invalid chars].
        /// </summary>
        /// <param name="invalidChars">The invalid chars.</param>
        /// <returns></returns>
        protected bool DeclinePasteCommandAction(char[] invalidChars)
        {
            if (invalidChars == null)
                return false;

            if (Clipboard.ContainsText(TextDataFormat.Text))
            {
                // read the clipboard text
                string buff = Clipboard.GetText(System.Windows.TextDataFormat.UnicodeText);

                if (!String.IsNullOrEmpty(buff))
                {
                    char[] charArray = buff.ToArray();
                    if (invalidChars.Length > 0 || AcceptOnlyASCIICharacters)
                    {
                        foreach (char bit in charArray)
                        {
                            bool hasINVALIDChar = invalidChars.Any((c) => { return c == bit; });

                            if (bit > 127)
                            {
                                _IsNonEnglishChar = true;
                            }


                            if (hasINVALIDChar) // Regardless ASCII or None check, ANY invalid char has to definitely declined!
                            {
                                return true;
                            }
                            else // Has Valid Chars but the char has Non-English and Accepting ONLY ASCII
                                 // For user typing with ALT, it will treat Glyphs -> Check PreviewKeyDown and IsUserTryingToEnterGlyphCharacters methods
                            if (_IsNonEnglishChar && AcceptOnlyASCIICharacters)
                            {
                                return true;
                            }
                        }
                    }
                }
            } // if (Clipboard.ContainsText(TextDataFormat.Text))

            return false;
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Gets or sets the invalid characters array.  These are the characters
        /// that will be disabled on the keyboard input handling of the file name
        /// portion of the combo box.
        /// </summary>
        /// <value>The invalid characters.</value>
        /// <seealso cref="InvalidCharactersProperty"/>
        public char[] InvalidCharacters
        {
            get { return (char[])GetValue(InvalidCharactersProperty); }
            set { SetValue(InvalidCharactersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the validation rules for this combo box.
        /// </summary>
        /// <value>The validation rule.</value>
        /// <seealso cref="ValidationRulesProperty"/>
        public IEnumerable<ValidationRule> ValidationRules
        {
            get { return (IEnumerable<ValidationRule>)GetValue(ValidationRulesProperty); }
            set { SetValue(ValidationRulesProperty, value); }
        }

        #region Event Handler
        /// <summary>
        /// Executes when the validation rules property value changes.
        /// </summary>
        /// <param name="d">The dependency object whose property has changed.</param>
        /// <param name="args">The event data for the dependency property change.</param>
        private static void OnValidationRulesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion Event Handler
        
        /// <summary>
        /// Gets or sets the accept ONLY ASCII characters value which determines
        /// whether to allow or disallow non English characters
        /// </summary>
        /// <value>
        ///   <c>true</c> if [accept ONLY ASCII characters]; otherwise, <c>false</c>.
        /// </value>
        public bool AcceptOnlyASCIICharacters
        {
            get { return (bool)GetValue(AcceptOnlyASCIICharactersProperty); }
            set { SetValue(AcceptOnlyASCIICharactersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the validation scheme to use on the text portion of the
        /// combo box.
        /// </summary>
        /// <value>The validation scheme.</value>
        /// <seealso cref="LiveValidationSchemeProperty"/>
        public ValidationScheme ValidationScheme
        {
            get { return (ValidationScheme)GetValue(LiveValidationSchemeProperty); }
            set { SetValue(LiveValidationSchemeProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether to show invalid character popup.
        /// </summary>
        /// <value>
        ///   <c>true</c> if show invalid character popup; otherwise, <c>false</c>.
        /// </value>
        public bool ShowInvalidCharacterPopup
        {
            get { return (bool)GetValue(ShowInvalidCharacterPopupProperty); }
            private set { SetValue(ShowInvalidCharacterPopupPropertyKey, value); }
        }

        #region Event Handler
        /// <summary>
        /// Executes when the value of the ShowInvalidCharacterPopup property has changed.
        /// </summary>
        /// <param name="d">The dependency object whose property has changed.</param>
        /// <param name="args">The event data for the dependency property change.</param>
        private static void OnShowInvalidCharacterPopupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion Event Handler

        /// <summary>
        /// Gets whether the file name has multiple error messages.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has multiple errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasMultipleErrors
        {
            get { return (bool)GetValue(HasMultipleErrorsProperty); }
            private set { SetValue(HasMultipleErrorsPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether there are validation errors on the file name.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors
        {
            get { return (bool)GetValue(HasErrorsProperty); }
            private set { SetValue(HasErrorsPropertyKey, value); }
        }

        #region Event Handler
        /// <summary>
        /// Executes when the value of HasErrors has changed.
        /// </summary>
        /// <param name="d">The dependency object whose property has changed.</param>
        /// <param name="args">The event data for the dependency property change.</param>
        private static void OnHasErrorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            LiveComboBox ctrl = d as LiveComboBox;
            if (ctrl == null)
                return;

            // NOTE: Keep this here because when we suspend errors through the outside
            //       programmatically, we want to trigger off the event so the consumers
            //       subscribing to it can readjust the visual state of the file name to
            //       no errors state.
            ctrl.OnErrorsChanged(new ErrorsChangedRoutedEventArgs(ErrorsChangedEvent, ctrl.HasErrors));
        }
        #endregion Event Handler

        /// <summary>
        /// Gets the errors that exist on the file name control.
        /// </summary>
        /// <value>The errors.</value>
        public IEnumerable<string> Errors
        {
            get { return (IEnumerable<string>)GetValue(ErrorsProperty); }
            private set { SetValue(ErrorsPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the invalid character popup text.
        /// </summary>
        /// <value>The invalid character font family.</value>
        /// <seealso cref="InvalidCharacterFontFamilyProperty"/>
        public FontFamily InvalidCharacterFontFamily
        {
            get { return (FontFamily)GetValue(InvalidCharacterFontFamilyProperty); }
            set { SetValue(InvalidCharacterFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the font of invalid character popup text.
        /// </summary>
        /// <value>The size of the invalid character font.</value>
        /// <seealso cref="InvalidCharacterFontSizeProperty"/>
        public double InvalidCharacterFontSize
        {
            get { return (double)GetValue(InvalidCharacterFontSizeProperty); }
            set { SetValue(InvalidCharacterFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border brush of the invalid character popup border.
        /// </summary>
        /// <value>The invalid character border brush.</value>
        /// <seealso cref="InvalidCharacterBorderBrushProperty"/>
        public Brush InvalidCharacterBorderBrush
        {
            get { return (Brush)GetValue(InvalidCharacterBorderBrushProperty); }
            set { SetValue(InvalidCharacterBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground of the text of the invalid character popup.
        /// </summary>
        /// <value>The invalid character foreground.</value>
        /// <seealso cref="InvalidCharacterForegroundProperty"/>
        public Brush InvalidCharacterForeground
        {
            get { return (Brush)GetValue(InvalidCharacterForegroundProperty); }
            set { SetValue(InvalidCharacterForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the invalid character popup.
        /// </summary>
        /// <value>The invalid character background.</value>
        /// <seealso cref="InvalidCharacterBackgroundProperty"/>
        public Brush InvalidCharacterBackground
        {
            get { return (Brush)GetValue(InvalidCharacterBackgroundProperty); }
            set { SetValue(InvalidCharacterBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the descriptive invalid character error message is presented 
        /// to the user if user types an invalid character while this control
        /// has focus.
        /// </summary>
        /// <value>The invalid character error message.</value>
        /// <seealso cref="InvalidCharacterErrorMessageProperty"/>
        public string InvalidCharacterErrorMessage
        {
            get { return (string)GetValue(InvalidCharacterErrorMessageProperty); }
            set { SetValue(InvalidCharacterErrorMessageProperty, value); }
        }

        #region Event Handler
        /// <summary>
        /// Executes when the value of the InvalidCharacterErrorMessage Dependency Property changes
        /// </summary>
        /// <param name="d">The dependency object whose property has changed.</param>
        /// <param name="args">The event data for the dependency property change.</param>
        private static void OnInvalidCharacterErrorMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion Event Handler

        /// <summary>
        /// Gets or sets the amount of time (in milliseconds) to wait before auto-closing (hiding) 
        /// the Invalid Character popup.
        /// </summary>
        /// <value>The invalid character timeout.</value>
        /// <seealso cref="InvalidCharacterTimeoutProperty"/>
        public double InvalidCharacterTimeout
        {
            get { return (double)GetValue(InvalidCharacterTimeoutProperty); }
            set { SetValue(InvalidCharacterTimeoutProperty, value); }
        }

        #region Event Handler
        /// <summary>
        /// Executes when the invalid character timeout changes.
        /// </summary>
        /// <param name="d">The dependency object whose property has changed.</param>
        /// <param name="args">The event data for the dependency property change.</param>
        private static void OnInvalidCharacterTimeoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            LiveComboBox ctrl = d as LiveComboBox;
            if (ctrl == null)
                return;

            double tmrVal = (double)args.NewValue;
            if (tmrVal < MIN_TIMER_VALUE)
            {
                ctrl.InvalidCharacterTimeout = MIN_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(String.Format("InvalidCharacterTimeout Minimum cannot be less than {0}", MIN_TIMER_VALUE));
            }
            else if (tmrVal > MAX_TIMER_VALUE)
            {
                ctrl.InvalidCharacterTimeout = MAX_TIMER_VALUE;
                throw new ArgumentOutOfRangeException(String.Format("InvalidCharacterTimeout Maximum cannot be greater than {0}", MAX_TIMER_VALUE));
            }
            ctrl._timer.Interval = ctrl.InvalidCharacterTimeout;
        }
        #endregion Event Handler

        /// <summary>
        /// Gets or sets the invalid character popup horizontal offset which shifts the 
        /// popup window left or right along the X axis.
        /// </summary>
        /// <value>The invalid character horizontal offset.</value>
        /// <seealso cref="InvalidCharacterHorizontalOffsetProperty"/>
        public double InvalidCharacterHorizontalOffset
        {
            get { return (double)GetValue(InvalidCharacterHorizontalOffsetProperty); }
            set { SetValue(InvalidCharacterHorizontalOffsetProperty, value); }
        }

        // NOTE: (Conversion from InvalidCharacterHorizontalOffset) It's different from ErrorHorisontalOffset, watch out when you make change to this.
        /// <summary>
        /// Gets or sets the invalid character popup vertical offset which shifts the
        /// popup window up or down along the Y axis.
        /// </summary>
        /// <value>The invalid character vertical offset.</value>
        /// <seealso cref="InvalidCharacterVerticalOffsetProperty"/>
        public double InvalidCharacterVerticalOffset
        {
            get { return (double)GetValue(InvalidCharacterVerticalOffsetProperty); }
            set { SetValue(InvalidCharacterVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the error border brush of the validation rule error popup border.
        /// </summary>
        /// <value>The error border brush.</value>
        /// <seealso cref="ErrorBorderBrushProperty"/>
        public Brush ErrorBorderBrush
        {
            get { return (Brush)GetValue(ErrorBorderBrushProperty); }
            set { SetValue(ErrorBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the error background of the validation rule error popup.
        /// </summary>
        /// <value>The error background.</value>
        /// <seealso cref="ErrorBackgroundProperty"/>
        public Brush ErrorBackground
        {
            get { return (Brush)GetValue(ErrorBackgroundProperty); }
            set { SetValue(ErrorBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground for the text of the validation rule error popup.
        /// </summary>
        /// <value>The error foreground.</value>
        /// <seealso cref="ErrorForegroundProperty"/>
        public Brush ErrorForeground
        {
            get { return (Brush)GetValue(ErrorForegroundProperty); }
            set { SetValue(ErrorForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the font of the validation rule error popup text.
        /// </summary>
        /// <value>The size of the error font.</value>
        /// <seealso cref="ErrorFontSizeProperty"/>
        public double ErrorFontSize
        {
            get { return (double)GetValue(ErrorFontSizeProperty); }
            set { SetValue(ErrorFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal offset of the validation rule error popup window.
        /// Shifts the popup left or right along the X axis as needed.
        /// </summary>
        /// <value>The error horizontal offset.</value>
        /// <seealso cref="ErrorHorizontalOffsetProperty"/>
        public double ErrorHorizontalOffset
        {
            get { return (double)GetValue(ErrorHorizontalOffsetProperty); }
            set { SetValue(ErrorHorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical offset of the validation rule error popup window.
        /// Shifts the popup up or down along the Y axis as needed.
        /// </summary>
        /// <value>The error vertical offset.</value>
        /// <seealso cref="ErrorVerticalOffsetProperty"/>
        public double ErrorVerticalOffset
        {
            get { return (double)GetValue(ErrorVerticalOffsetProperty); }
            set { SetValue(ErrorVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family for the text of the validation rule error popup.
        /// </summary>
        /// <value>The error font family.</value>
        /// <seealso cref="ErrorFontFamilyProperty"/>
        public FontFamily ErrorFontFamily
        {
            get { return (FontFamily)GetValue(ErrorFontFamilyProperty); }
            set { SetValue(ErrorFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text box is required to have
        /// text in it.
        /// </summary>
        /// <remarks>Set this to true by default.</remarks>
        /// <value>
        /// <c>true</c> if this instance is required; otherwise, <c>false</c> .
        /// </value>
        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        #region IsRequiredProperty events.
        /// <summary>
        /// Called when the value of the IsRequiredProperty changes.
        /// </summary>
        /// <param name="d">The dependency property.</param>
        /// <param name="args">The event arguments.</param>
        private static void OnIsRequiredChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion IsRequiredProperty events.

        /// <summary>
        /// Gets or sets the Max length of this text box.
        /// </summary>
        /// <value>The Max length.</value>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        #region MaxLengthProperty Event Handler
        /// <summary>
        /// Used to modify the internal Text boxes Maxlength.
        /// </summary>
        /// <param name="d">The dependency property.</param>
        /// <param name="args">The event arguments.</param>
        private static void OnMaxLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            LiveComboBox ctrl = d as LiveComboBox;
            if (ctrl == null)
                return;

            if (ctrl.TextBox != null)
                ctrl.TextBox.MaxLength = (int)args.NewValue;
        }
        #endregion
        /// <summary>
        /// Gets or sets the Validatable object bound to this control.
        /// </summary>
        /// <value>
        /// The validator.
        /// </value>
        public IValidationableVM Validator
        {
            get { return (IValidationableVM)this.GetValue(ValidatorProperty); }
            set { this.SetValue(ValidatorProperty, value); }
        }
        
        #region Property Events
        /// <summary>
        /// Called when [validator changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnValidatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ILiveValidationable ctrl = d as ILiveValidationable;
            if (args.NewValue != null && ctrl != null)
            {
                IValidationableVM obj = args.NewValue as IValidationableVM;
                if (obj != null)
                {
                    obj.SetValidator(ctrl);
                }
            }
        }
        #endregion Property Events
        #endregion Dependency Properties

        #region Overridden Methods
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or
        /// internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest
        /// terms, this means the method is called just before a UI element displays in
        /// an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            TextBox = GetTemplateChild("PART_EditableTextBox") as TextBox;
            ErrorImage = GetTemplateChild("PART_ErrorImage") as Image;
            ErrorPopup = GetTemplateChild("PART_PopupErrors") as Popup;
            PopupInvalidCharacters = GetTemplateChild("PART_PopupInvalidCharacters") as Popup;
            TextBoxBorder = GetTemplateChild("PART_TextBoxBorder") as Border;
            
            BindingExpression expr = GetBindingExpression(ComboBox.TextProperty);
            if (expr != null)
            {
                Binding bnd = expr.ParentBinding;
                if (bnd != null)
                    SourceTrigger = bnd.UpdateSourceTrigger;
            }

            if (ValidationScheme == ValidationScheme.IPv4Address ||
                ValidationScheme == ValidationScheme.Subnet ||
                ValidationScheme == ValidationScheme.Dns ||
                ValidationScheme == ValidationScheme.Gateway && MaxLength == 0)
            {
                MaxLength = 15;
            }
            else if (ValidationScheme == ValidationScheme.HostNameOrIPv4Address ||
                        ValidationScheme == ValidationScheme.DnsOrIPv4Address)
            {
                MaxLength = 63;
            }
            else if (ValidationScheme == ValidationScheme.TelnetPort ||
                        ValidationScheme == ValidationScheme.StartingPort)
            {
                MaxLength = 5;
            }

            // must be the last line in this function
            FindAndSubscribeToOwnerWindowLocationChanged();
        }
        #endregion Overridden Methods

        #region Event Handlers
        /// <summary>
        /// Handles the PreviewKeyDown event of the TextBox control.
        /// Mainly handles if the key down character is either in the <see cref="InvalidCharacters"/> list
        /// or <see cref="LiveTextBox.ExclusionKeysStatic"/> list
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _IsNonEnglishChar = false;

            bool handled = false;
            char input = Core.KeyboardInput.GetCharFromKey(e.Key);

            // initialize this to an empty array to prevent null reference check every time an input is entered
            if (InvalidCharacters == null)
                InvalidCharacters = new char[] { };

            handled = InvalidCharacters.Any((c) => { return c == input; });
            int iTest = 0;

            if (ValidationScheme == ValidationScheme.TelnetPort
                || ValidationScheme == ValidationScheme.StartingPort)
            {
                if (!char.IsControl(input))
                {
                    // try to parse -> if it is a number, the expression evaluates to false
                    // otherwise, it evaluates to true
                    handled = !int.TryParse(input.ToString(),
                        NumberStyles.Integer,
                        CultureInfo.CurrentCulture.NumberFormat,
                        out iTest);
                }
                else if (!handled &&
                            !LiveTextBox.ExclusionKeysStatic.Any((k) => { return k == e.Key; }))
                {
                    if (IsPastingKeyboardInput(e.Key))
                    {
                        var listOfChars = new List<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#$%^&*()_+=-`~[]{};':<>,/? ".ToCharArray()).ToArray();
                        handled = DeclinePasteCommandAction(listOfChars);
                    }
                    else if (!IsCuttingOrCopying(e.Key) && !IsUndoing(e.Key) && !IsSelectingAll(e.Key)) // user pressing a control key
                    {
                        handled = !int.TryParse(input.ToString(),
                            NumberStyles.Integer,
                            CultureInfo.CurrentCulture.NumberFormat,
                            out iTest);
                    }
                }
            }
            else if (ValidationScheme == ValidationScheme.PresetName ||
                        ValidationScheme == ValidationScheme.InputName ||
                        ValidationScheme == ValidationScheme.FileName ||
                        ValidationScheme == ValidationScheme.OutputName)
            {
                if (input == ' ' && Text.Length == 0)
                {
                    // initial space, no need to check all conditions on invalid
                    e.Handled = true;
                    return;
                }
                // user typing special (glyph) characters
                else if (IsUserTryingToEnterGlyphCharacters(e.Key))
                {
                    handled = true;
                }
            }
            else if (ValidationScheme == ValidationScheme.IPv4Address ||
                        ValidationScheme == ValidationScheme.Subnet ||
                        ValidationScheme == ValidationScheme.Gateway ||
                        ValidationScheme == ValidationScheme.Dns ||
                        ValidationScheme == ValidationScheme.HostNameOrIPv4Address ||
                        ValidationScheme == ValidationScheme.DnsOrIPv4Address ||
                        ValidationScheme == ValidationScheme.HostName)
            {
                // Two differnt scheme Paste vs User typing !
                //    For clipboard data (special chars loaded by user using either ctrl or alt)
                if (IsPastingKeyboardInput(e.Key)) // (Paste Case)
                {
                    handled = DeclinePasteCommandAction(InvalidCharacters);
                }
                else if (IsUserTryingToEnterGlyphCharacters(e.Key))
                    handled = true;
            }

            // Regardless of the validation scheme, reject non-English input when only ASCII is accepted
            if (AcceptOnlyASCIICharacters && input > 127)
            {
                _IsNonEnglishChar = true;
                handled = true;
            }

            e.Handled = handled;

            // always fire the event
            HandleInvalidCharacters(handled, input);
        }

        /// <summary>
        /// Handles the TextChanged event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SourceTrigger == UpdateSourceTrigger.PropertyChanged)
                GetErrorDescriptions();
        }

        /// <summary>
        /// Handles the LostFocus event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                           new Action(() =>
                           {
                               // Validate when trigger type is Default or LostFocus
                               if (SourceTrigger == UpdateSourceTrigger.Default || SourceTrigger == UpdateSourceTrigger.LostFocus)
                               {
                                   if (TextBox.Text.Length == 0 && !IsRequired)
                                   {
                                       Tuple<bool, List<string>> kvp = Validate(ValidationRules);
                                       if (kvp.Item1 && kvp.Item2.Count == 0)
                                       {
                                           SuspendErrors();
                                           return;
                                       }
                                       else
                                       {
                                           ResumeErrors();
                                           return;
                                       }
                                   }
                                   else
                                   {
                                       ResumeErrors();
                                       return;
                                   }
                               }

                               // remember: we've lost the focus so we need to stop the timer.
                               if (TextBox != null &&
                                   ErrorPopup != null && TextBoxBorder != null &&
                                   !TextBox.IsFocused && !ErrorPopup.IsFocused && !TextBoxBorder.IsFocused &&
                                   !IsFocused)
                                   StopTimer();
                           }));
        }

        /// <summary>
        /// Handles the LocationChanged event of the Owner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            if (ErrorPopup == null)
                return;

            if (ErrorPopup.IsOpen)
            {
                // since validation error popup is no longer considered
                // part of the visual tree hierarchy, when the owner window
                // moves (i.e. is dragged), the popup does not move with it
                // but rather stays planted with its current position.
                // the nudge-back is so it is "pushed" out and then
                // automatically recalculates its horizontal position
                // so it stays with the owner window.
                double horzOffset = ErrorPopup.HorizontalOffset;
                ErrorPopup.HorizontalOffset = horzOffset + 1;
                ErrorPopup.HorizontalOffset = horzOffset;
            }
        }
        #endregion Event Handlers

        #region Other Private Methods
        /// <summary>
        /// Get the top-most parent which is the owner window.
        /// </summary>
        /// <param name="current">Element try to get the parent.</param>
        /// <returns>The parent.</returns>
        private DependencyObject GetTopParent(DependencyObject current)
        {
            while (VisualTreeHelper.GetParent(current) != null)
            {
                current = VisualTreeHelper.GetParent(current);
            }
            return current;
        }

        /// <summary>
        /// Finds the owner window, and subscribe the LocationChanged event
        /// </summary>
        private void FindAndSubscribeToOwnerWindowLocationChanged()
        {
            DependencyObject parent = GetTopParent(this);
            if (parent != null)
            {
                Owner = parent as Window;

                if (Owner != null)
                {
                    Owner.LocationChanged -= Owner_LocationChanged;
                    Owner.LocationChanged += Owner_LocationChanged;
                }
            }
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="src">The object.</param>
        /// <param name="propName">Name of the name.</param>
        /// <returns></returns>
        private object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        /// <summary>
        /// Gets the list of error description for a given validation rule
        /// </summary>
        /// <param name="rule">The validation rule.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private List<string> ProcessErrors(ValidationRule rule, ValidationResult result)
        {
            List<string> errors = new List<string>();
            
            // if the validation rule error does not exist then
            String error = (string)GetPropValue(rule, "CustomMessage");
            if (String.IsNullOrEmpty(error) && result != null && result.ErrorContent != null)
                error = result.ErrorContent.ToString();

            // no errors then return empty collection
            if (String.IsNullOrEmpty(error))
                return errors;

            // else let the delimited values
            foreach (String str in error.Split(delim, StringSplitOptions.RemoveEmptyEntries))
                errors.Add(str);

            return errors;
        }

        /// <summary>
        /// Gets the maximum length message.
        /// </summary>
        /// <returns></returns>
        private string GetMaxLengthMessage(char input)
        {
            CustomMessageRoutedEventArgs args = new CustomMessageRoutedEventArgs(
                MaxLengthReceivedEvent);

            OnMaxLengthReceived(args);
            switch (ValidationScheme)
            {
                case ValidationScheme.FileName:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_FileName, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.OutputName:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_OutputName, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.InputName:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_InputName, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.PresetName:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_PresetName, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.IPv4Address:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_IPAddress, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.Subnet:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_Subnet, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.Gateway:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_Gateway, MaxLength);
                    else
                        return args.CustomMessage;
                    
                case ValidationScheme.HostName:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_DeviceOrHostName, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.Dns:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_WebAddress, MaxLength);
                    else
                        return args.CustomMessage;
                    
                case ValidationScheme.HostNameOrIPv4Address:
                    if (Text.Length > 0)
                    {
                        input = Text.ToCharArray()[0];
                    }
                    
                    if (!char.IsNumber(input))
                    {
                        if (!args.UseCustomMessage)
                            return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_DeviceOrHostName, MaxLength);
                        else
                            return args.CustomMessage;
                    }
                    else
                    {
                        if (!args.UseCustomMessage)
                            return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_IPAddress, MaxLength);
                        else
                            return args.CustomMessage;
                    }
                    
                case ValidationScheme.DnsOrIPv4Address:
                    if (Text.Length > 0)
                    {
                        input = Text.ToCharArray()[0];
                    }
                    if (!char.IsNumber(input))
                    {
                        if (!args.UseCustomMessage)
                            return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_WebAddress, MaxLength);
                        else
                            return args.CustomMessage;
                    }
                    else
                    {
                        if (!args.UseCustomMessage)
                            return string.Format(Properties.Resources.Validation_MaxLength_WithPeriods, Properties.Resources.Fixed_IPAddress, MaxLength);
                        else
                            return args.CustomMessage;
                    }
                    
                case ValidationScheme.Password:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthError, Properties.Resources.Fixed_Password, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.TelnetPort:
                case ValidationScheme.StartingPort:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Validation_MaxLengthChars, MaxLength);
                    else
                        return args.CustomMessage;

                case ValidationScheme.None:
                default:
                    if (!args.UseCustomMessage)
                        return string.Format(Properties.Resources.Fixed_FieldMaxLength, MaxLength);
                    else
                        return args.CustomMessage;
            }
        }

        /// <summary>
        /// Handles the maximum length of the message.
        /// </summary>
        /// <returns>true if there is a Max Length, otherwise false.</returns>
        private bool HandleMaxLength(char input)
        {
            if (TextBox.Text.Length >= MaxLength && MaxLength > 0 && !char.IsControl(input))
            {
                SetValue(InvalidCharacterErrorMessageProperty, GetMaxLengthMessage(input));
                UpdateHorizontalOffestFromHandleIssue();
                return true;
            }

            return false;
        }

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
        /// Utility to replace the extra code of adjusting invalid character pop window
        /// </summary>
        void UpdateHorizontalOffestFromHandleIssue()
        {
            try
            {
                // figure out how much of the InputTextBox text is before the caret
                string beforeString = Text.Substring(0, TextBox.SelectionStart);
                double beforeText = MeasureString(beforeString).Width;

                // figure out how much of that is off the side of the InputTextBox
                // this is the shift
                if (beforeText > TextBox.ActualWidth)
                {
                    beforeText = TextBox.ActualWidth - 12; // 12px in is the left edge of the text iself
                }

                // adjust our popup horizontal offset
                InvalidCharacterHorizontalOffset = beforeText - 12;
            }
            catch { }
        }


        /// <summary>
        /// Handles invalid characters
        /// </summary>
        /// <param name="handled">if set to <c>true</c> [handled].</param>
        /// <param name="input">Key char value<c>input</c>[input].</param>
        private void HandleInvalidCharacters(bool handled, char input)
        {
            if (handled)
            {               
                InvalidInputCharRoutedEventArgs args = new InvalidInputCharRoutedEventArgs(
                    InvalidInputCharReceivedEvent, input, String.Empty);

                OnInvalidInputCharReceived(args);

                UpdateHorizontalOffestFromHandleIssue();

                if (_IsNonEnglishChar && AcceptOnlyASCIICharacters)
                {
                    SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Fixed_NonEnglishKeyboardChars);
                }
                else
                {
                    switch(ValidationScheme)
                    {
                        case ValidationScheme.FileName:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, string.Format(Properties.Resources.Validation_InvalidChars,
                                                                Properties.Resources.Fixed_FileName,
                                                                GetInvalidCharactersForDisplay()));
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.OutputName:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, string.Format(Properties.Resources.Validation_InvalidChars,
                                                                Properties.Resources.Fixed_OutputName,
                                                                GetInvalidCharactersForDisplay()));
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.InputName:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, string.Format(Properties.Resources.Validation_InvalidChars,
                                                                Properties.Resources.Fixed_InputName,
                                                                GetInvalidCharactersForDisplay()));
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.PresetName:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, string.Format(Properties.Resources.Validation_InvalidChars,
                                                                Properties.Resources.Fixed_PresetName,
                                                                GetInvalidCharactersForDisplay()));
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.Dns:
                        case ValidationScheme.IPv4Address:
                        case ValidationScheme.Subnet:
                        case ValidationScheme.Gateway:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_OnlyNosAndPeriodsAllowed);
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.HostNameOrIPv4Address:
                        case ValidationScheme.DnsOrIPv4Address:
                            if (TextBox.Text.Length > 0)
                            {
                                input = TextBox.Text.ToCharArray()[0];
                            }

                            //  This doesn't cover the invalid chars set by users
                            if (!char.IsNumber(input))
                            {
                                if (!args.UseCustomMessage)
                                    SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_LettersNosPeriodsHyphenAllowed);
                                else
                                    SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            }
                            else
                            {
                                if (!args.UseCustomMessage)
                                    SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_OnlyNosAndPeriodsAllowed);
                                else
                                    SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            }
                            break;

                        case ValidationScheme.HostName:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_LettersNosHyphenAllowed);
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.TelnetPort:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_OnlyNo_ValidTelnetPort);
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.StartingPort:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, Properties.Resources.Validation_OnlyNo_ValidPort);
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;

                        case ValidationScheme.None:
                        default:
                            if (!args.UseCustomMessage)
                                SetValue(InvalidCharacterErrorMessageProperty, string.Format(Properties.Resources.Validation_InvalidCharList, GetInvalidCharactersForDisplay()));
                            else
                                SetValue(InvalidCharacterErrorMessageProperty, args.CustomMessage);
                            break;
                    }
                }
                StartTimer();
                
            }
            else if (HandleMaxLength(input) == true)
            {
                StartTimer();
            }
            else
            {
                StopTimer();
            }
        }

        /// <summary>
        /// Gets the error descriptions for each validation rule.
        /// NOTE: Renamed from OnValidation() in LiveTextBox since it's an error case 
        /// </summary>
        /// <returns>
        /// List of error messages to be shown.
        /// </returns>
        private IList<string> GetErrorDescriptions(bool wasHandled = false)
        {
            List<string> errors = new List<string>();

            if (ValidationRules == null)
                return errors;

            Tuple<bool, List<string>> kvp = Validate(ValidationRules);
            // whether we validated with various rules or not the returned List of Error Messges are
            // added onto 'errors' and returns to the caller
            if (!kvp.Item1)
                errors.AddRange(kvp.Item2);

            if (errors.Count > 0)
            {
                SetValue(HasErrorsPropertyKey, true);

                if (errors.Count > 1)
                {
                    SetValue(HasMultipleErrorsPropertyKey, true);
                    SetValue(ErrorsPropertyKey, new List<string>(errors.AsEnumerable()));
                }
                else
                {
                    SetValue(HasMultipleErrorsPropertyKey, false);
                    if (kvp.Item2.Count > 0)
                        SetValue(ErrorsPropertyKey, kvp.Item2.AsEnumerable());
                    else
                        SetValue(ErrorsPropertyKey, errors.AsEnumerable());
                }
            }
            else
            {
                SetValue(HasErrorsPropertyKey, false);
                SetValue(HasMultipleErrorsPropertyKey, false);
                SetValue(ErrorsPropertyKey, new List<string>().AsEnumerable());
            }

            return errors;
        }

        /// <summary>
        /// Validates this text box with the rules defined in 'rules'
        /// NOTE: This name may not be the best for the method, but this is taken from
        ///       the old LiveTextBox original code because it's called multiple places
        ///       with "rules" parameter to validate with.
        /// </summary>
        /// <param name="rules">The rules to use for validation.</param>
        /// <returns>The tuple:
        /// Item1 whether it has any errors to stop
        /// Item2 List of error messages to be shown.</returns>
        private Tuple<bool, List<string>> Validate(IEnumerable<ValidationRule> rules)
        {
            List<string> errors = new List<string>();

            foreach (ValidationRule rule in rules)
            {
                ValidationResult result = rule.Validate(Text, CultureInfo.CurrentCulture);
                if (!result.IsValid)
                {
                    errors.AddRange(ProcessErrors(rule, result));
                }
            }

            if (errors.Count > 0)
            {
                return new Tuple<bool, List<string>>(false, errors); // stop, with errors
            }
            else
            {
                return new Tuple<bool, List<string>>(true, errors);
            }
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        private void StartTimer()
        {
            SetValue(ShowInvalidCharacterPopupPropertyKey, true);
            _timer.Enabled = true;
            _timer.Start();
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        private void StopTimer()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                   new Action(() =>
                                       {
                                           _timer.Enabled = false;
                                           _timer.Stop();
                                           SetValue(ShowInvalidCharacterPopupPropertyKey, false);
                                       }));
        }

        /// <summary>
        /// Gets the invalid characters for display in the validation alerts.
        /// Process the backing store array so we can display it in the invalid
        /// character popup in a readable format for the user.
        /// </summary>
        /// <returns></returns>
        private string GetInvalidCharactersForDisplay()
        {
            StringBuilder lctr = new StringBuilder("\r\n\r\n");
            foreach (char chr in InvalidCharacters)
            {
                if (chr == ' ')
                    lctr.Append("space");
                else
                    lctr.Append(chr.ToString());

                lctr.Append(" ");
            }

            return lctr.ToString();
        }
        #endregion Other Private Methods

        #region Events
        /// <summary>
        /// Occurs when errors have changed on the file name component
        /// </summary>
        public event ErrorsChangedRoutedEventHandler ErrorsChanged
        {
            add { AddHandler(LiveComboBox.ErrorsChangedEvent, value); }
            remove { RemoveHandler(LiveComboBox.ErrorsChangedEvent, value); }
        }

        /// <summary>
        /// Occurs when an invalid input char was received by the text box.
        /// </summary>
        public event InvalidInputCharRoutedEventHandler InvalidInputCharReceived
        {
            add { AddHandler(InvalidInputCharReceivedEvent, value); }
            remove { RemoveHandler(InvalidInputCharReceivedEvent, value); }
        }

        /// <summary>
        /// Occurs when the text box receives too many characters.
        /// </summary>
        public event MaxLengthReceivedRoutedEventHandler MaxLengthReceived
        {
            add { AddHandler(MaxLengthReceivedEvent, value); }
            remove { RemoveHandler(MaxLengthReceivedEvent, value); }
        }
        #endregion Events

        #region Event Handlers
        /// <summary>
        /// Executes when paste command has executed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnPasteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                _IsNonEnglishChar = false;

                if (ValidationScheme == ValidationScheme.TelnetPort
                    || ValidationScheme == ValidationScheme.StartingPort)
                {
                    var listOfChars = new List<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#$%^&*()_+=-`~[]{};':<>,/? .\"\\|".ToCharArray()).ToArray();
                    e.Handled = DeclinePasteCommandAction(listOfChars);
                }
                else
                {
                    e.Handled = DeclinePasteCommandAction(InvalidCharacters);
                }
            }
        }
        #endregion Event Handlers

        #region Event Wrappers
        /// <summary>
        /// Raises the <see cref="ErrorsChangedEvent"/>
        /// Occurs when validation errors occur on the text field of the LiveCombobox.
        /// </summary>
        /// <param name="e">The instance containing the event data.</param>
        protected virtual void OnErrorsChanged(ErrorsChangedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// Raises the <see cref="InvalidInputCharReceivedEvent"/>.
        /// Occurs when the <see cref="LiveComboBox"/> received an invalid input character.
        /// </summary>
        /// <param name="e">The <see cref="Lanterex.Windows.Controls.InvalidInputCharRoutedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnInvalidInputCharReceived(InvalidInputCharRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// Raises the <see cref="MaxLengthReceivedEvent"/>.
        /// Occurs when the <see cref="LiveComboBox"/> received too many input characters.
        /// </summary>
        /// <param name="e">The <see cref="Lanterex.Windows.Controls.CustomMessageRoutedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMaxLengthReceived(CustomMessageRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion Event Wrappers

        #region Public Property Wrappers
        /// <summary>
        /// Gets the invalid chars.
        /// </summary>
        /// <value>The invalid chars.</value>
        public char[] InvalidChars
        {
            get { return (char[])GetValue(LiveComboBox.InvalidCharactersProperty); }
        }
        #endregion Public Property Wrappers

        #region Public Methods
        /// <summary>
        /// Sets the invalid characters.
        /// </summary>
        /// <param name="invalidChars">The invalid chars.</param>
        public void SetInvalidCharacters(char[] invalidChars)
        {
            SetValue(InvalidCharactersProperty, invalidChars);
        }

        /// <summary>
        /// Validates this file name component based on the file name schema
        /// and the validation rules that have been applied.  Any rules that
        /// are violated will result in its error message being added to the 
        /// Errors collection.
        /// </summary>
        /// <returns>True if no validation errors; otherwise, false.</returns>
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
            
            return (errors.Count() == 0);
        }

        /// <summary>
        /// Suspends the file name field from tracking errors.
        /// </summary>
        /// <remarks>Useful in situations where you may have just loaded in
        /// the file name from an existing element, whom originally had invalid
        /// presets because the control got its text value set prior to the 
        /// validation errors bound to the file name being loaded in that way 
        /// we can avoid error states when creating items that already exist.</remarks>
        public void SuspendErrors(bool stopTimer = true)
        {
            if (stopTimer)
                StopTimer();

            SetValue(HasErrorsPropertyKey, false);
            SetValue(HasMultipleErrorsPropertyKey, false);
            SetValue(ErrorsPropertyKey, new List<string>().AsEnumerable());
        }

        /// <summary>
        /// Resumes error tracking for this file name field.
        /// </summary>
        public void ResumeErrors()
        {
            Validate();
        }
        #endregion Public Methods
    }
}
