/*
 * Represents one font family in a font chooser list, shown in its own typeface, with its display
 * name as text and tooltip. Symbol fonts are flagged, and their names are redrawn in the system
 * message font.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

#endregion

namespace Lanterex.Windows.Controls
{
    internal class FontFamilyListBoxItem : FontChooserListBoxItem
    {
#region Constructors and Destructors

        public FontFamilyListBoxItem() {}

        public FontFamilyListBoxItem(FontFamily family)
        {
            DisplayName = GetDisplayName(family.FamilyNames);
            FontFamily = family;
            ToolTip = DisplayName;
            Text = DisplayName;
            // The result is computed once here; the flag does not change after construction.
            bool isSymbolFont = GetIsSymbolFont(family);
            SetValue(IsSymbolFontPropertyKey, isSymbolFont);
            if (isSymbolFont)
            {
                // for symbol fonts, the name is shown in the message font so that it stays readable
                var range = new TextRange(ContentStart, ContentEnd);
                range.ApplyPropertyValue(FontFamilyProperty, SystemFonts.MessageFontFamily);
            }
        }
#endregion
    }
}
