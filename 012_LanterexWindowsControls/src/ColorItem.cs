/*
 * A colour offered by a ColorPicker, with the name shown for it.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows.Media;

    public class ColorItem
    {
        public ColorItem(Color? color, string name)
        {
            Color = color;
            Name = name;
        }

        public Color? Color { get; private set; }

        public string Name { get; private set; }
    }
}
