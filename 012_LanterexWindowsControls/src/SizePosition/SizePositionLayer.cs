using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.SizePosition
{
    /// <summary>
    /// An item placed on a size and position layout. NewScaleTransform is the transform its size
    /// adorner applies, so that the size display keeps its scale while the layout is zoomed.
    /// </summary>
    public class SizePositionLayer : ContentControl
    {
        public static readonly DependencyProperty NewScaleTransformProperty =
            DependencyProperty.Register("NewScaleTransform", typeof(Transform), typeof(SizePositionLayer), new PropertyMetadata(Transform.Identity));

        public Transform NewScaleTransform
        {
            get { return (Transform)GetValue(NewScaleTransformProperty); }
            set { SetValue(NewScaleTransformProperty, value); }
        }
    }
}
