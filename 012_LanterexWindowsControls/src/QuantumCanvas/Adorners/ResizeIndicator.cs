/*
 * A control that carries one PositionIndicators value in a dependency property, defaulting to
 * None, so styles, templates and bindings can read and set it.
 */
namespace Lanterex.Windows.Controls.QuantumCanvas.Adorners
{
    using System.Windows;
    using System.Windows.Controls;
    using ControlHelperLib;

    public class ResizeIndicator : Control
    {
        public static readonly DependencyProperty PositionIndicatorProperty =
            DependencyProperty.Register("PositionIndicator", typeof(PositionIndicators), typeof(ResizeIndicator), new PropertyMetadata(PositionIndicators.None));

        public PositionIndicators PositionIndicator
        {
            get { return (PositionIndicators)GetValue(PositionIndicatorProperty); }
            set { SetValue(PositionIndicatorProperty, value); }
        }

        public ResizeIndicator()
            : base()
        {
            // Keeps the indicator out of keyboard tab navigation.
            IsTabStop = false;
        }
    }
}
