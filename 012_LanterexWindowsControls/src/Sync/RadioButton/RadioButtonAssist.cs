/*
 * Defines a ButtonSize attached property for RadioButton elements. A style or template can read it
 * to size the button glyph. The Get/Set pair is what lets XAML set it as
 * RadioButtonAssist.ButtonSize.
 */
using System.Windows;
using System.Windows.Controls;   

namespace Lanterex.Windows.Controls.Sync.RadioButton
{
    public static class RadioButtonAssist
    {
        /// <summary>
        /// When nothing is set on an element, the default of 14 applies. The constant can be
        /// declared below because const values are fixed at compile time.
        /// </summary>
        public static DependencyProperty ButtonSizeProperty = DependencyProperty.RegisterAttached(
            "ButtonSize",
            typeof(double),
            typeof(RadioButtonAssist),
            new PropertyMetadata(_defaultButtonSize));

        private const double _defaultButtonSize = 14d;

        public static double GetButtonSize(System.Windows.Controls.RadioButton element)
        {
            return (double)element.GetValue(ButtonSizeProperty);
        }

        public static void SetButtonSize(System.Windows.Controls.RadioButton element, double buttonSize)
        {
            element.SetValue(ButtonSizeProperty, buttonSize);
        }
    }
}
