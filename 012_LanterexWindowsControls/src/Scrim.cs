/*
 * Holds an on/off IsActive flag on a content control, and the static constructor points WPF at a
 * theme style keyed by this type instead of ContentControl's.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// A control that represents a transparent screen over another control
    /// </summary>
    public class Scrim : ContentControl
    {
        public static DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(Boolean), typeof(Scrim), new PropertyMetadata(false));
        public Boolean IsActive
        {
            get
            {
                return (Boolean)GetValue(IsActiveProperty);
            }
            set
            {
                // WPF bindings, styles and triggers call SetValue directly, so this setter body
                // runs only when code assigns IsActive.
                Console.WriteLine("setting property to " + value.ToString());
                SetValue(IsActiveProperty, value);
            }
        }

        static Scrim()
        {

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Scrim), new FrameworkPropertyMetadata(typeof(Scrim)));
        }
    }
}
