/*
 * A marker label beside a gain control, placed by the control at the height of ValuePosition.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class GainLabel<T> : Label
    {
        public static readonly DependencyProperty ValuePositionProperty =
            DependencyProperty.Register("ValuePosition", typeof(T), typeof(GainLabel<T>), new FrameworkPropertyMetadata(default(T)));

        public T ValuePosition
        {
            get { return (T)GetValue(ValuePositionProperty); }
            set { SetValue(ValuePositionProperty, value); }
        }
    }
}
