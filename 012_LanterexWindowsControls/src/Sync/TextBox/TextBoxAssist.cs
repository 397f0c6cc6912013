/*
 * Defines attached properties a TextBox style can read: hint text, helper text, their scales,
 * helper alignment, and a flag for hiding validation messages. Each is a static DependencyProperty
 * with a Get/Set pair, which is what XAML needs to write TextBoxAssist.Name on an element. Apart
 * from clamping the hint scale, this class only stores the values; how they appear depends on
 * whatever reads them. Some accessors accept any FrameworkElement, others only a TextBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;  

namespace Lanterex.Windows.Controls.Sync.TextBox
{
    public static class TextBoxAssist
    {
        /// <summary>
        /// Defaults to null, so a TextBox with nothing set has no hint.
        /// </summary>
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.RegisterAttached("HintText", typeof(string), typeof(TextBoxAssist),
                new PropertyMetadata(null));

        private const string _defaultHintTextValue = null;

        public static string GetHintText(
            System.Windows.Controls.TextBox element)
        {
            return (string)element.GetValue(HintTextProperty);
        }

        public static void SetHintText(
            System.Windows.Controls.TextBox element, string placeholder)
        {
            element.SetValue(HintTextProperty, placeholder);
        }

        /// <summary>
        /// FrameworkPropertyMetadata marks the element for a new measure pass whenever the scale
        /// changes. Its coerce callback keeps the effective value between 0.01 and 1. The default
        /// is 0.75.
        /// </summary>
        public static readonly DependencyProperty HintTextScaleProperty =
            DependencyProperty.RegisterAttached("HintTextScale", typeof(double), typeof(TextBoxAssist),
                new FrameworkPropertyMetadata(_defaultHintTextScale, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnHintTextScaleChanged, ValidateHintTextScale));

        private const double _defaultHintTextScale = 0.75;

        public static double GetHintTextScale(FrameworkElement element)
        {
            return (double)element.GetValue(HintTextScaleProperty);
        }

        public static void SetHintTextScale(FrameworkElement element, double scale)
        {
            element.SetValue(HintTextScaleProperty, scale);
        }

        private static void OnHintTextScaleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Values are clamped, not rejected. For example, 1.5 becomes 1, while 0 or a negative
        /// number becomes 0.01, and 0.5 passes through unchanged. The cast relies on the property
        /// being registered as double.
        /// </summary>
        private static object ValidateHintTextScale(DependencyObject obj, object baseline)
        {
            var value = (double)baseline;
            return Math.Min(1, Math.Max(0.01, value));
        }

        /// <summary>
        /// Defaults to null, meaning no helper text is shown by default.
        /// </summary>
        public static DependencyProperty HelperTextProperty =
            DependencyProperty.RegisterAttached("HelperText", typeof(string), typeof(TextBoxAssist),
                new PropertyMetadata(_defaultHelperTextValue));

        private const string _defaultHelperTextValue = null;

        public static string GetHelperText(System.Windows.Controls.TextBox element)
        {
            return (string)element.GetValue(HelperTextProperty);
        }

        public static void SetHelperText(System.Windows.Controls.TextBox element, string value)
        {
            element.SetValue(HelperTextProperty, value);
        }

        /// <summary>
        /// Unlike the hint scale, this has no coerce callback and no measure flag. Any double is
        /// stored as given, including values above 1 or below 0, and a change does not by itself
        /// trigger a new layout pass. The default is also 0.75.
        /// </summary>
        public static DependencyProperty HelperTextScaleProperty =
            DependencyProperty.RegisterAttached("HelperTextScale", typeof(double), typeof(TextBoxAssist),
                new PropertyMetadata(_defaultHelperTextScale));

        private const double _defaultHelperTextScale = 0.75;

        public static double GetHelperTextScale(System.Windows.Controls.TextBox element)
        {
            return (double)element.GetValue(HelperTextScaleProperty);
        }

        public static void SetHelperTextScale(System.Windows.Controls.TextBox element, double value)
        {
            element.SetValue(HelperTextScaleProperty, value);
        }

        /// <summary>
        /// Defaults to Left on any element that has not set it.
        /// </summary>
        public static DependencyProperty HelperTextAlignmentProperty =
            DependencyProperty.RegisterAttached("HelperTextAlignment", typeof(HorizontalAlignment), typeof(TextBoxAssist),
                new PropertyMetadata(HorizontalAlignment.Left));

        public static HorizontalAlignment GetHelperTextAlignment(FrameworkElement element)
        {
            return (HorizontalAlignment)element.GetValue(HelperTextAlignmentProperty);
        }

        public static void SetHelperTextAlignment(FrameworkElement element, HorizontalAlignment value)
        {
            element.SetValue(HelperTextAlignmentProperty, value);
        }

        /// <summary>
        /// Defaults to false, so validation messages stay visible unless an element opts out.
        /// </summary>
        public static DependencyProperty HideValidationMessagesProperty =
            DependencyProperty.RegisterAttached("HideValidationMessages", typeof(bool), typeof(TextBoxAssist),
                new PropertyMetadata(false));

        public static bool GetHideValidationMessages(FrameworkElement element)
        {
            return (bool)element.GetValue(HideValidationMessagesProperty);
        }

        /// <summary>
        /// The setter accepts any DependencyObject, but the getter needs a FrameworkElement. A
        /// value set on a non-framework element can only be read back through GetValue directly.
        /// </summary>
        public static void SetHideValidationMessages(DependencyObject element, bool value)
        {
            element.SetValue(HideValidationMessagesProperty, value);
        }
    }
}
