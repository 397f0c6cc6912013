/*
 * The message box that honours AdvancedMessageBoxSettings: it shows the text, the icon (the
 * settings' icon before the standard image), the buttons of the MessageBoxButton set with their
 * custom captions, and the optional check box, and returns the result of the button pressed.
 * Closing the window without a button returns the set's last (cancelling) result.
 */
namespace Lanterex.Windows.Controls.MessageBox
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Strings = Lanterex.Windows.Controls.Properties.Resources;

    public partial class MessageBoxWindow : Window
    {
        /// <summary>
        /// The result Show returns. AddButtons presets it to the last result of the set, so Esc
        /// (through IsCancel) or the close box returns that one.
        /// </summary>
        private MessageBoxResult _result;

        public MessageBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>Shows the message modally over the owner and returns the result of the button pressed.</summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon, MessageBoxResult defaultResult, AdvancedMessageBoxSettings settings)
        {
            // A null settings object gives the defaults: no extended icon, Standard layout, no
            // custom captions and a collapsed check box.
            settings = settings ?? new AdvancedMessageBoxSettings();
            var window = new MessageBoxWindow { Title = caption ?? string.Empty };
            // A null or hidden owner isn't used, and the window then centres on the screen.
            if (owner != null && owner.IsVisible)
                window.Owner = owner;
            else
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            window.MessageText.Text = messageBoxText ?? string.Empty;
            window.IconText.Text = GetGlyph(settings.Icon, icon);
            // GetGlyph gives an empty string when neither icon is set; the icon is then collapsed,
            // so it takes no layout space.
            window.IconText.Visibility = window.IconText.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
            window.OptionCheckBox.Content = settings.CheckBoxText;
            // Otherwise the settings' visibility passes through unchanged, Hidden included.
            window.OptionCheckBox.Visibility = string.IsNullOrEmpty(settings.CheckBoxText) && settings.CheckBoxVisibility == Visibility.Visible
                ? Visibility.Collapsed // a check box without a caption offers nothing
                : settings.CheckBoxVisibility;
            window.OptionCheckBox.IsChecked = settings.IsChecked;
            window.AddButtons(button, defaultResult, settings);

            // This blocks until a button or the close box ends the dialog; only then is the check
            // box state copied back into settings.
            window.ShowDialog();
            settings.IsChecked = window.OptionCheckBox.IsChecked == true;
            return window._result;
        }

        private void AddButtons(MessageBoxButton button, MessageBoxResult defaultResult, AdvancedMessageBoxSettings settings)
        {
            var results = GetResults(button);
            // OneButton keeps only the first result. For example, YesNoCancel gives just Yes,
            // which is then also the cancelling result.
            if (settings.ExtendedButton == MessageBoxExtendedButton.OneButton)
                results = results.Take(1).ToArray();
            // A default outside the set falls back to the first button, and since results are
            // distinct, exactly one button is the default.
            if (!results.Contains(defaultResult))
                defaultResult = results[0];
            // The last result serves both as the cancel button and as the result of closing
            // without a button; for MessageBoxButton.OK alone, that is OK.
            _result = results[results.Length - 1];

            foreach (var result in results)
            {
                string text;
                // A missing, null or empty custom caption falls back to the resource caption for
                // that result.
                if (!settings.CustomButtonCaptions.TryGetValue(result, out text) || string.IsNullOrEmpty(text))
                    text = GetStandardCaption(result);

                var btn = new Button
                {
                    Content = text,
                    Margin = new Thickness(8, 0, 0, 0),
                    Padding = new Thickness(12, 2, 12, 2),
                    MinWidth = 80,
                    IsDefault = result == defaultResult,
                    IsCancel = result == _result
                };
                // Standard and OneButton fix every button at 100 wide; NonStandard leaves Width
                // unset, so MinWidth 80 and the caption decide the width.
                if (settings.ExtendedButton != MessageBoxExtendedButton.NonStandard)
                    btn.Width = 100;
                // Each handler captures its own button's result; setting DialogResult closes the
                // modal window, and Show then returns _result.
                var pressed = result;
                btn.Click += (s, e) =>
                {
                    _result = pressed;
                    DialogResult = true;
                };
                ButtonPanel.Children.Add(btn);
            }
        }

        /// <summary>
        /// The results are in display order with the cancelling one last; OK and any other value
        /// give a single OK.
        /// </summary>
        private static MessageBoxResult[] GetResults(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };
                case MessageBoxButton.YesNo:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No };
                case MessageBoxButton.YesNoCancel:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
                default:
                    return new[] { MessageBoxResult.OK };
            }
        }

        /// <summary>
        /// Any other result, such as OK or None, gets the OK caption.
        /// </summary>
        private static string GetStandardCaption(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.Cancel:
                    return Strings.Fixed_Cancel;
                case MessageBoxResult.Yes:
                    return Strings.Fixed_Yes;
                case MessageBoxResult.No:
                    return Strings.Fixed_No;
                default:
                    return Strings.Fixed_OK;
            }
        }

        /// <summary>A Segoe MDL2 Assets glyph for the icon; the extended icon wins over the standard image.</summary>
        private static string GetGlyph(MessageBoxImageEx iconEx, MessageBoxImage icon)
        {
            // A non-None extended icon wins outright; None falls through to the standard image.
            switch (iconEx)
            {
                case MessageBoxImageEx.Information:
                    return "\uE946";
                case MessageBoxImageEx.Warning:
                    return "\uE7BA";
                case MessageBoxImageEx.Error:
                    return "\uEA39";
                case MessageBoxImageEx.TaskComplete:
                    return "\uE930";
                case MessageBoxImageEx.ConfirmConnect:
                    return "\uE71B";
            }

            // Aliases such as Asterisk or Hand share these enum values. A standard image with no
            // case here, None included, gives an empty string.
            switch (icon)
            {
                case MessageBoxImage.Information:
                    return "\uE946";
                case MessageBoxImage.Warning:
                    return "\uE7BA";
                case MessageBoxImage.Error:
                    return "\uEA39";
                case MessageBoxImage.Question:
                    return "\uE9CE";
                default:
                    return string.Empty;
            }
        }
    }
}
