/*
 * Adds an opt-in helper to a WPF PasswordBox that mirrors its password into a bindable attached
 * property, keeps a revealed-text TextBox from the template in step with the box, and switches a
 * reveal button between two visual states. Setting IsEnabled to true stores a new helper in a
 * private attached property. That property's change callback detaches any previous helper and
 * attaches the new one, so each box has at most one wired helper. Attach subscribes to focus and
 * password events and, once the box is loaded, fetches the template's TextBox. From then on every
 * password or focus change recomputes HasFocus, PasswordLength and the button state. The hint and
 * helper text properties are plain attached values, except that the hint scale is clamped by a
 * coercion callback.
 */
namespace Lanterex.Windows.Controls.Sync.PasswordBox
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Attached behaviours for the `PasswordBox` control.
    /// </summary>
    public class PasswordBoxAssist : Control
    {
        #region Fields

        /// <summary>
        /// The box this helper serves. It is set once by the constructor, and every instance member
        /// reads and writes through it.
        /// </summary>
        private System.Windows.Controls.PasswordBox _passwordBox;
        /// <summary>
        /// True when the last password change left the box empty, which keeps the reveal button
        /// collapsed. A focus gain while the password is non-empty resets it to false.
        /// </summary>
        private bool _hideRevealButton;

        private const string ButtonStatesGroup = "ButtonStates";
        /// <summary>
        /// Names passed to VisualStateManager.GoToState on the password box. If the template
        /// defines no states with these names, GoToState finds nothing and the button does not
        /// change.
        /// </summary>
        private const string ButtonVisibleState = "ButtonVisible";
        private const string ButtonCollapsedState = "ButtonCollapsed";

        /// <summary>Backs the `HasFocus` property</summary>
        public static readonly DependencyProperty HasFocusProperty = DependencyProperty.RegisterAttached(
            "HasFocus", typeof(bool), typeof(PasswordBoxAssist));

        /// <summary>Backs the `IsEnabled` property</summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(PasswordBoxAssist), new FrameworkPropertyMetadata(OnIsEnabledChanged));

        /// <summary>Backs the `PasswordLength` property</summary>
        public static readonly DependencyProperty PasswordLengthProperty = DependencyProperty.RegisterAttached(
            "PasswordLength", typeof(int), typeof(PasswordBoxAssist));

        /// <summary>Backs the `PasswordRevealMode` property</summary>
        public static readonly DependencyProperty PasswordRevealModeProperty = DependencyProperty.RegisterAttached(
            "PasswordRevealMode",
            typeof(PasswordRevealMode),
            typeof(PasswordBoxAssist),
            new FrameworkPropertyMetadata(PasswordRevealMode.Peek, OnPasswordRevealModeChanged));

        /// <summary>
        /// Set to true only while the static PasswordChanged handler copies the box's password into
        /// the Password attached property. This lets OnPasswordPropertyChanged recognise that
        /// change and skip writing it back into the box.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached(
            "IsUpdating", typeof(bool), typeof(PasswordBoxAssist));

        /// <summary>
        /// The Password property will be the container for either the bound password value or the un-bound password
        /// value.  Direction binding is hindered by the design which will only set the passwordBox once during
        /// databinding; that is when the passwordbox is notified via the BindPasswordChanged method.  All other
        /// changes are lost.  WPF should provide built-in support for this scenario.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password", typeof(string), typeof(PasswordBoxAssist),
            new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// Holds the helper created for a box when IsEnabled becomes true. Its change callback is
        /// what detaches the old helper and attaches the new one.
        /// </summary>
        private static readonly DependencyProperty HelperInstanceProperty = DependencyProperty.RegisterAttached(
            "HelperInstance", typeof(PasswordBoxAssist), typeof(PasswordBoxAssist),
            new PropertyMetadata(OnHelperInstanceChanged));

        #endregion

        #region Hint Text

        /// <summary>
        /// Gets or sets the passwordBox placeholder
        /// </summary>
        public static readonly DependencyProperty HintTextProperty = DependencyProperty.RegisterAttached(
            "HintText", typeof(string), typeof(PasswordBoxAssist), new PropertyMetadata(_defaultHintTextValue));

        /// <summary>
        /// A null default means no hint text until one is set.
        /// </summary>
        private const string _defaultHintTextValue = null;

        /// <summary>
        /// Gets or sets the hint text scale.
        /// </summary>
        /// <value>The placeholder text decoration.</value>
        public static readonly DependencyProperty HintTextScaleProperty = DependencyProperty.RegisterAttached(
            "HintTextScale",
            typeof(double),
            typeof(PasswordBoxAssist),
            new FrameworkPropertyMetadata(
                _defaultHintTextScale,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                OnHintTextScaleChanged,
                ValidateHintTextScale));

        /// <summary>
        /// Default hint scale. It lies inside the 0.01 to 1.0 range that ValidateHintTextScale
        /// enforces.
        /// </summary>
        private const double _defaultHintTextScale = 0.75;

        #endregion

        #region Helper

        /// <summary>
        /// Gets or sets the helperText
        /// </summary>
        /// <value>The helper text.</value>
        public static DependencyProperty HelperTextProperty = DependencyProperty.RegisterAttached("HelperText", typeof(string), typeof(PasswordBoxAssist), new PropertyMetadata(_defaultHelperTextValue));

        /// <summary>
        /// A null default means no helper text until one is set.
        /// </summary>
        private const string _defaultHelperTextValue = null;

        /// <summary>
        /// Gets or sets the helperText decoration
        /// </summary>
        /// <value>The helperText decoration.</value>
        public static DependencyProperty HelperTextScaleProperty = DependencyProperty.RegisterAttached(
            "HelperTextScale",
            typeof(double),
            typeof(PasswordBoxAssist),
            new PropertyMetadata(_defaultHelperTextScale));

        private const double _defaultHelperTextScale = 0.75;

        /// <summary>
        /// Gets or sets the helper text alignment.
        /// </summary>
        /// <value>The helper text alignment.</value>
        public static DependencyProperty HelperTextAlignmentProperty = DependencyProperty.RegisterAttached(
            "HelperTextAlignment", typeof(HorizontalAlignment), typeof(PasswordBoxAssist),
            new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PasswordBoxAssist"/> is hide validation messages.
        /// </summary>
        /// <value><c>true</c> if hide validation messages; otherwise, <c>false</c>.</value>
        public static DependencyProperty HideValidationMessagesProperty = DependencyProperty.RegisterAttached(
            "HideValidationMessages", typeof(bool), typeof(PasswordBoxAssist), new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// The template's revealed-password TextBox. It is null before the template is applied,
        /// when the template yields none, and after Detach.
        /// </summary>
        private System.Windows.Controls.TextBox TextBox { get; set; }

        /// <summary>
        /// Reads and writes the attached reveal mode on the owning box, so a mode set on the box in
        /// markup is the one the helper sees.
        /// </summary>
        private PasswordRevealMode PasswordRevealMode
        {
            get => GetPasswordRevealMode(_passwordBox);
            set => SetPasswordRevealMode(_passwordBox, value);
        }

        /// <inheritdoc cref="HasFocusProperty" />
        public bool HasFocus
        {
            // HasFocus is stored on the password box, not on this helper instance.
            get => GetHasFocus(_passwordBox);
            set => SetHasFocus(_passwordBox, value);
        }

        /// <inheritdoc cref="PasswordLengthProperty" />
        public int PasswordLength
        {
            // Like HasFocus, the length is stored on the password box, not on this helper instance.
            get => (int) _passwordBox.GetValue(PasswordLengthProperty);
            set => _passwordBox.SetValue(PasswordLengthProperty, value);
        }

        #endregion

        #region Constructor(s)

        /// <inheritdoc cref="PasswordBoxAssist"/>
        public PasswordBoxAssist(System.Windows.Controls.PasswordBox passwordBox)
        {
            // The helper does nothing until Attach runs. That happens when the helper is stored
            // through SetHelperInstance.
            _passwordBox = passwordBox;
        }

        #endregion

        #region Methods

        #region Overrides of Control

        /// <summary>
        /// This is not an override of Control.OnApplyTemplate. Attach or OnLoaded calls it once the
        /// box is loaded.
        /// </summary>
        private void OnApplyTemplate()
        {
            // Forces the box's template to be built so the lookup below can reach the
            // "RevealedPassword" part.
            _passwordBox.ApplyTemplate();
            TextBox = _passwordBox.GetTemplateChild<System.Windows.Controls.TextBox>("RevealedPassword");
            // Without the TextBox nothing is mirrored, and only the visual state is set.
            if (TextBox != null)
            {
                TextBox.GotFocus += OnTextBoxGotFocus;
                TextBox.LostFocus += OnTextBoxLostFocus;
                TextBox.TextChanged += OnTextBoxTextChanged;
                // Copies the current password into the TextBox so both start with the same text.
                UpdateTextBox();
            }

            // Sets the initial button state without transition animations.
            UpdateVisualState(false);
        }

        #endregion

        #region Event Handler(s)

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this a one-shot handler. A later Loaded, for example after
            // the box is removed and re-added, does not fetch the template part again or subscribe
            // to the TextBox a second time.
            _passwordBox.Loaded -= OnLoaded;
            OnApplyTemplate();
        }

        /// <summary>
        /// Called only from OnHelperInstanceChanged. Password and focus events are subscribed at
        /// once, but the template work waits until the box is loaded, because before that the
        /// template part may not exist.
        /// </summary>
        private void Attach()
        {
            _passwordBox.PasswordChanged += OnPasswordChanged;
            _passwordBox.GotFocus += OnGotFocus;
            _passwordBox.LostFocus += OnLostFocus;

            if (_passwordBox.IsLoaded)
            {
                OnApplyTemplate();
            }
            else
            {
                _passwordBox.Loaded += OnLoaded;
            }
        }

        /// <summary>
        /// Reverses every subscription made by Attach and OnApplyTemplate, including a Loaded
        /// handler that has not run yet, and drops the helper's reference to the TextBox.
        /// </summary>
        private void Detach()
        {
            _passwordBox.PasswordChanged -= OnPasswordChanged;
            _passwordBox.GotFocus -= OnGotFocus;
            _passwordBox.LostFocus -= OnLostFocus;
            _passwordBox.Loaded -= OnLoaded;
            if (TextBox != null)
            {
                TextBox.GotFocus -= OnTextBoxGotFocus;
                TextBox.LostFocus -= OnTextBoxLostFocus;
                TextBox.TextChanged -= OnTextBoxTextChanged;
                TextBox = null;
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing in the revealed TextBox writes back to the password only in Visible mode. In
            // Peek and Hidden modes the TextBox text is not copied into the box.
            if (PasswordRevealMode == PasswordRevealMode.Visible)
            {
                // Setting the password raises PasswordChanged. That runs OnPasswordChanged and, if
                // the static handler has been subscribed, the bound Password value follows.
                _passwordBox.Password = ((System.Windows.Controls.TextBox) sender).Text;
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Recomputed from both controls rather than set to true, so the result is the same
            // whichever of the two holds focus.
            HasFocus = GetFocusValue();
            // Leaves the routed event unhandled so it keeps routing to other listeners.
            e.Handled = false;
            // A non-empty password lets the reveal button show again after an earlier change had
            // emptied the box.
            if (!string.IsNullOrEmpty(_passwordBox.Password))
            {
                _hideRevealButton = false;
            }

            UpdateVisualState(true);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            HasFocus = GetFocusValue();
            e.Handled = false;
            UpdateVisualState(true);
        }

        /// <summary>
        /// Takes the same steps as OnGotFocus, for the revealed TextBox.
        /// </summary>
        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            HasFocus = GetFocusValue();
            if (!string.IsNullOrEmpty(_passwordBox.Password))
            {
                _hideRevealButton = false;
            }

            e.Handled = false;
            UpdateVisualState(true);
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            e.Handled = false;
            // After the TextBox loses focus this is true only if the password box itself has
            // focus.
            HasFocus = GetFocusValue();
            UpdateVisualState(true);
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Here button visibility depends only on whether the box now holds any text.
            var revealButtonVisible = !string.IsNullOrEmpty(_passwordBox.Password);
            // The length follows the password. Emptying the box sets PasswordLength to zero.
            if (revealButtonVisible)
            {
                PasswordLength = _passwordBox.Password.Length;
            }
            else
            {
                PasswordLength = 0;
            }

            // An empty box hides the button until focus returns while there is text or the
            // password becomes non-empty.
            _hideRevealButton = !revealButtonVisible;
            // Mirrors the new password into the revealed TextBox before the button state is
            // recomputed.
            UpdateTextBox();
            UpdateVisualState(true);
        }

        #endregion

        #region Helper(s)

        /// <summary>
        /// Does nothing until OnApplyTemplate has found the TextBox.
        /// </summary>
        private void UpdateTextBox()
        {
            if (TextBox != null)
            {
                TextBox.Text = _passwordBox.Password;
            }
        }

        /// <summary>
        /// The button shows only when several conditions hold together: one of the two controls has
        /// focus, the mode is Peek or Visible, the relevant text is non-empty and _hideRevealButton
        /// is false. Every other case goes to the collapsed state. Example: in Peek mode with the
        /// box focused, password "abc" and the flag false, the result is ButtonVisible. The same
        /// inputs with neither control focused give ButtonCollapsed.
        /// </summary>
        private void UpdateVisualState(bool useTransitions)
        {
            var visible = false;
            if (_passwordBox.IsFocused)
            {
                switch (PasswordRevealMode)
                {
                    case PasswordRevealMode.Peek :
                        visible = !_hideRevealButton && !string.IsNullOrEmpty(_passwordBox.Password);
                        break;
                    case PasswordRevealMode.Hidden :
                        visible = false;
                        break;
                    case PasswordRevealMode.Visible :
                        visible = !_hideRevealButton && !string.IsNullOrEmpty(_passwordBox.Password);
                        break;
                }
            }

            // Checked after the password box, so when the TextBox has focus its own text decides
            // the result.
            if (TextBox != null && TextBox.IsFocused)
            {
                switch (PasswordRevealMode)
                {
                    case PasswordRevealMode.Peek :
                        visible = !_hideRevealButton && !string.IsNullOrEmpty(TextBox.Text);
                        break;
                    case PasswordRevealMode.Hidden :
                        visible = false;
                        break;
                    case PasswordRevealMode.Visible :
                        visible = !_hideRevealButton && !string.IsNullOrEmpty(TextBox.Text);
                        break;
                }
            }

            // With useTransitions false, as on first application, the state changes without
            // animation.
            VisualStateManager.GoToState(_passwordBox, visible ? ButtonVisibleState : ButtonCollapsedState, useTransitions);
        }

        #endregion

        /// <inheritdoc cref="HasFocusProperty" />
        public static bool GetHasFocus(System.Windows.Controls.PasswordBox passwordBox) =>
            (bool) passwordBox.GetValue(HasFocusProperty);

        /// <inheritdoc cref="HasFocusProperty" />
        public static void SetHasFocus(System.Windows.Controls.PasswordBox passwordBox, bool value) =>
            passwordBox.SetValue(HasFocusProperty, value);

        /// <summary>
        /// True while either the password box or the revealed TextBox reports IsFocused.
        /// </summary>
        private bool GetFocusValue() => _passwordBox.IsFocused || (TextBox?.IsFocused ?? false);

        /// <inheritdoc cref="IsEnabledProperty" />
        public static bool GetIsEnabled(System.Windows.Controls.PasswordBox passwordBox) =>
            (bool) passwordBox.GetValue(IsEnabledProperty);

        /// <inheritdoc cref="IsEnabledProperty" />
        public static void SetIsEnabled(System.Windows.Controls.PasswordBox passwordBox, bool value) =>
            passwordBox.SetValue(IsEnabledProperty, value);

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = (System.Windows.Controls.PasswordBox) d;

            // True creates and stores a fresh helper. OnHelperInstanceChanged then detaches any
            // previous helper, so a helper is replaced rather than added alongside another.
            if ((bool) e.NewValue)
            {
                SetHelperInstance(passwordBox, new PasswordBoxAssist(passwordBox));
            }
            else
            {
                // Clearing the value raises OnHelperInstanceChanged with a null new value, which
                // detaches the old helper.
                passwordBox.ClearValue(HelperInstanceProperty);
            }
        }

        /// <inheritdoc cref="PasswordRevealModeProperty" />
        public static PasswordRevealMode GetPasswordRevealMode(System.Windows.Controls.PasswordBox passwordBox) =>
            (PasswordRevealMode) passwordBox.GetValue(PasswordRevealModeProperty);

        /// <inheritdoc cref="PasswordRevealModeProperty" />
        public static void SetPasswordRevealMode(System.Windows.Controls.PasswordBox passwordBox, PasswordRevealMode value) =>
            passwordBox.SetValue(PasswordRevealModeProperty, value);

        private static void OnPasswordRevealModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = (System.Windows.Controls.PasswordBox) d;
            // A box whose IsEnabled was never true has no helper to refresh, hence the null check.
            GetHelperInstance(passwordBox)?.UpdateVisualState(true);
        }

        /// <summary>
        /// Pushes a Password value set from outside into the box. It also makes sure the static
        /// PasswordChanged handler is subscribed, so later typing flows back into the property.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.PasswordBox passwordBox)
            {
                // Removing before adding keeps exactly one subscription however often this runs.
                // It also stops the assignment below from calling PasswordChanged, which would
                // write the same value back.
                passwordBox.PasswordChanged -= PasswordChanged;

                // When the change came from the box itself through PasswordChanged, the box's own
                // Password is not reassigned.
                if (!GetIsUpdating(passwordBox))
                {
                    passwordBox.Password = (string) e.NewValue;
                }

                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as System.Windows.Controls.PasswordBox;

            // IsUpdating brackets the write so that OnPasswordPropertyChanged, which SetPassword
            // triggers when the value differs, treats the change as coming from the box. Only
            // OnPasswordPropertyChanged subscribes this handler, so it runs only after Password
            // has changed at least once.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

        /// <inheritdoc cref="PasswordProperty" />
        public static string GetPassword(DependencyObject dp) => (string) dp.GetValue(PasswordProperty);

        /// <inheritdoc cref="PasswordProperty" />
        public static void SetPassword(DependencyObject dp, string value) => dp.SetValue(PasswordProperty, value);

        private static bool GetIsUpdating(DependencyObject dp) => (bool) dp.GetValue(IsUpdatingProperty);

        private static void SetIsUpdating(DependencyObject dp, bool value) => dp.SetValue(IsUpdatingProperty, value);

        private static PasswordBoxAssist GetHelperInstance(System.Windows.Controls.PasswordBox passwordBox) =>
            (PasswordBoxAssist) passwordBox.GetValue(HelperInstanceProperty);

        private static void SetHelperInstance(System.Windows.Controls.PasswordBox passwordBox, PasswordBoxAssist value) =>
            passwordBox.SetValue(HelperInstanceProperty, value);

        private static void OnHelperInstanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldHelperInstance = e.OldValue as PasswordBoxAssist;
            oldHelperInstance?.Detach();

            var newHelperInstance = e.NewValue as PasswordBoxAssist;
            newHelperInstance?.Attach();
        }

        /// <summary>
        /// Gets the passwordBox placeholder.
        /// </summary>
        public static string GetHintText(System.Windows.Controls.PasswordBox element) => (string) element.GetValue(HintTextProperty);

        /// <summary>
        /// Sets the passwordBox placeholder.
        /// </summary>
        public static void SetHintText(System.Windows.Controls.PasswordBox element, string placeholder) => element.SetValue(HintTextProperty, placeholder);

        /// <inheritdoc cref="HintTextScaleProperty" />
        public static double GetHintTextScale(FrameworkElement element) => (double) element.GetValue(HintTextScaleProperty);

        /// <inheritdoc cref="HintTextScaleProperty" />
        public static void SetHintTextScale(FrameworkElement element, double scale) => element.SetValue(HintTextScaleProperty, scale);

        private static void OnHintTextScaleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// This coerces rather than validates: every value is clamped to the range 0.01 to 1.0. For
        /// example, 2 becomes 1.0, and 0 or any negative value becomes 0.01.
        /// </summary>
        private static object ValidateHintTextScale(DependencyObject obj, object baseline)
        {
            var value = (double) baseline;

            return Math.Min(1.0, Math.Max(0.01, value));
        }

        /// <summary>
        /// Gets the passwordBox helperText.
        /// </summary>
        public static string GetHelperText(FrameworkElement element) => element.GetValue(HelperTextProperty) as string;

        /// <summary>
        /// Sets the passwordBox helperText.
        /// </summary>
        public static void SetHelperText(FrameworkElement element, string value) => element.SetValue(HelperTextProperty, value);

        /// <summary>
        /// Gets the passwordBox helper text decoration.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static double GetHelperTextScale(System.Windows.Controls.PasswordBox element) => (double) element.GetValue(HelperTextScaleProperty);

        /// <summary>
        /// Sets the passwordBox helper text decoration.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetHelperTextScale(System.Windows.Controls.PasswordBox element, double value) => element.SetValue(HelperTextScaleProperty, value);

        /// <summary>
        /// Gets the passwordBox helper text alignment.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static HorizontalAlignment GetHelperTextAlignment(FrameworkElement element) => (HorizontalAlignment)element.GetValue(HelperTextAlignmentProperty);

        /// <summary>
        /// Sets the passwordBox helper text alignment.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetHelperTextAlignment(FrameworkElement element, HorizontalAlignment value) => element.SetValue(HelperTextAlignmentProperty, value);

        /// <summary>
        /// Gets whether the passwordBox instance hide validation messages.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static bool GetHideValidationMessages(FrameworkElement element) => (bool)element.GetValue(HideValidationMessagesProperty);

        /// <summary>
        /// Sets whether the passwordBox instance hide validation messages.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetHideValidationMessages(DependencyObject element, bool value) => element.SetValue(HideValidationMessagesProperty, value);

        #endregion
    }
}
