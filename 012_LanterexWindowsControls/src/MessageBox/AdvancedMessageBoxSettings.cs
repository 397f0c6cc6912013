/*
 * Extra settings for MessageBoxWindow: the icon that replaces the standard image, captions for the
 * buttons by the result they return, the button layout, and a check box (its visibility, text and
 * state, which the window writes back when it closes).
 */
namespace Lanterex.Windows.Controls.MessageBox
{
    using System.Collections.Generic;
    using System.Windows;

    public class AdvancedMessageBoxSettings
    {
        public AdvancedMessageBoxSettings()
            : this(Visibility.Collapsed, string.Empty)
        {
        }

        public AdvancedMessageBoxSettings(Visibility checkBoxVisibility)
            : this(checkBoxVisibility, string.Empty)
        {
        }

        public AdvancedMessageBoxSettings(Visibility checkBoxVisibility, string checkBoxText)
        {
            this.CheckBoxVisibility = checkBoxVisibility;
            this.CheckBoxText = checkBoxText;
        }

        public AdvancedMessageBoxSettings(MessageBoxExtendedButton extendedButton, string checkBoxText)
            : this(extendedButton, false, checkBoxText)
        {
        }

        public AdvancedMessageBoxSettings(MessageBoxExtendedButton extendedButton, bool isChecked, string checkBoxText)
            : this(string.IsNullOrEmpty(checkBoxText) ? Visibility.Collapsed : Visibility.Visible, checkBoxText)
        {
            this.ExtendedButton = extendedButton;
            this.IsChecked = isChecked;
        }

        public MessageBoxImageEx Icon { get; set; }

        public MessageBoxExtendedButton ExtendedButton { get; set; }

        /// <summary>Captions that replace the standard ones, by the result the button returns.</summary>
        public IDictionary<MessageBoxResult, string> CustomButtonCaptions { get; } = new Dictionary<MessageBoxResult, string>();

        public Visibility CheckBoxVisibility { get; set; }

        public string CheckBoxText { get; set; }

        /// <summary>The check box state: the initial one, and after the window closes the one the user left.</summary>
        public bool IsChecked { get; set; }
    }
}
