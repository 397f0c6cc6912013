/*
 * A typeface in a FontPicker list: shown under its face name in its own weight, stretch and style.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows.Media;

    internal class TypefaceListBoxItem : FontChooserListBoxItem
    {
        public TypefaceListBoxItem(Typeface typeface)
        {
            Typeface = typeface;
            DisplayName = GetDisplayName(typeface.FaceNames);
            Text = DisplayName;
            FontWeight = typeface.Weight;
            FontStretch = typeface.Stretch;
            FontStyle = typeface.Style;
        }

        public Typeface Typeface { get; private set; }
    }
}
