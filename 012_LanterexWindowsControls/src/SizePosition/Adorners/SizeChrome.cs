using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.SizePosition.Adorners
{
    /// <summary>
    /// Shown by SizeAdorner over a SizePositionLayer; its template (Themes/Generic.xaml) displays
    /// the width and height of the item it is bound to (its DataContext).
    /// </summary>
    public class SizeChrome : Control
    {
        static SizeChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome), new FrameworkPropertyMetadata(typeof(SizeChrome)));
        }
    }
}
