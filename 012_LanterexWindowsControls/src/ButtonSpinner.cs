/*
 * The two repeat buttons of a spin box (PART_IncreaseButton, PART_DecreaseButton): each click
 * raises Spin with its direction, and a button is enabled only while ValidSpinDirection allows
 * its direction. The left-button presses are passed on first, so the owner can stop a step.
 */
namespace Lanterex.Windows.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Lanterex.Windows.Controls.Primitives;

    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(ButtonBase))]
    public class ButtonSpinner : Control
    {
        /// <summary>
        /// Both directions are allowed by default. A change runs OnValidSpinDirectionChanged, so
        /// the buttons' enabled state follows at once.
        /// </summary>
        public static readonly DependencyProperty ValidSpinDirectionProperty = DependencyProperty.Register("ValidSpinDirection",
            typeof(ValidSpinDirections), typeof(ButtonSpinner),
            new FrameworkPropertyMetadata(ValidSpinDirections.Increase | ValidSpinDirections.Decrease, OnValidSpinDirectionChanged));

        /// <summary>
        /// The template buttons are kept so their handlers can be removed when the template is
        /// applied again. Either stays null if the template lacks it.
        /// </summary>
        private ButtonBase _increaseButton;
        private ButtonBase _decreaseButton;

        static ButtonSpinner()
        {
            // The look comes from the theme style for ButtonSpinner, whose template is expected to
            // supply the two named buttons.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSpinner), new FrameworkPropertyMetadata(typeof(ButtonSpinner)));
        }

        public ValidSpinDirections ValidSpinDirection
        {
            get { return (ValidSpinDirections)GetValue(ValidSpinDirectionProperty); }
            set { SetValue(ValidSpinDirectionProperty, value); }
        }

        /// <summary>
        /// Raised with Increase or Decrease on each click of the matching button; this class
        /// changes no value itself.
        /// </summary>
        public event EventHandler<SpinEventArgs> Spin;

        /// <summary>
        /// The button's own event args are passed on, so a handler that marks them handled also
        /// affects the button's further handling of that press.
        /// </summary>
        public event MouseButtonEventHandler IncreaseButtonDown;

        public event MouseButtonEventHandler DecreaseButtonDown;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers come off the old buttons first. Otherwise a new template would leave the
            // old buttons wired, and buttons that return would be wired twice.
            if (_increaseButton != null)
            {
                _increaseButton.Click -= IncreaseButton_Click;
                _increaseButton.PreviewMouseLeftButtonDown -= IncreaseButton_PreviewMouseLeftButtonDown;
            }

            if (_decreaseButton != null)
            {
                _decreaseButton.Click -= DecreaseButton_Click;
                _decreaseButton.PreviewMouseLeftButtonDown -= DecreaseButton_PreviewMouseLeftButtonDown;
            }

            // A missing part, or one that is not a ButtonBase, gives null, and that button is
            // simply left unwired.
            _increaseButton = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            _decreaseButton = GetTemplateChild("PART_DecreaseButton") as ButtonBase;
            if (_increaseButton != null)
            {
                _increaseButton.Click += IncreaseButton_Click;
                _increaseButton.PreviewMouseLeftButtonDown += IncreaseButton_PreviewMouseLeftButtonDown;
            }

            if (_decreaseButton != null)
            {
                _decreaseButton.Click += DecreaseButton_Click;
                _decreaseButton.PreviewMouseLeftButtonDown += DecreaseButton_PreviewMouseLeftButtonDown;
            }

            // The enabled state is set now because ValidSpinDirection may have changed before the
            // buttons existed.
            UpdateButtons();
        }

        private static void OnValidSpinDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ButtonSpinner)d).UpdateButtons();
        }

        /// <summary>
        /// For example, a value of Increase alone enables the increase button and disables the
        /// decrease one.
        /// </summary>
        private void UpdateButtons()
        {
            if (_increaseButton != null)
                _increaseButton.IsEnabled = (ValidSpinDirection & ValidSpinDirections.Increase) == ValidSpinDirections.Increase;
            if (_decreaseButton != null)
                _decreaseButton.IsEnabled = (ValidSpinDirection & ValidSpinDirections.Decrease) == ValidSpinDirections.Decrease;
        }

        private void IncreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Spin?.Invoke(this, new SpinEventArgs(SpinDirection.Increase));
        }

        private void DecreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Spin?.Invoke(this, new SpinEventArgs(SpinDirection.Decrease));
        }

        /// <summary>
        /// The sender passed on is the button, not the spinner.
        /// </summary>
        private void IncreaseButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IncreaseButtonDown?.Invoke(sender, e);
        }

        private void DecreaseButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DecreaseButtonDown?.Invoke(sender, e);
        }
    }
}
