/*
 * Adds an InactiveText attached property to ToggleButton, read and written through the Get/Set
 * pair XAML uses.
 */
using System.Windows;  
using System.Windows.Controls; 
using System.Windows.Controls.Primitives;  

namespace Lanterex.Windows.Controls.Sync.ToggleButton.SlideToggle
{
    public static class SlideToggleAssist
    {
        /// <summary>
        /// The default is an empty string, not null, so anything reading this gets a string even
        /// when no text was set.
        /// </summary>
        public static DependencyProperty InactiveTextProperty = DependencyProperty.RegisterAttached(
            "InactiveText",
            typeof(string),
            typeof(SlideToggleAssist),
            new PropertyMetadata(string.Empty));

        public static string GetInactiveText(System.Windows.Controls.Primitives.ToggleButton button)
        {
            return (string)button.GetValue(InactiveTextProperty);
        }

        public static void SetInactiveText(System.Windows.Controls.Primitives.ToggleButton button, string text)
        {
            button.SetValue(InactiveTextProperty, text);
        }
    }
}
