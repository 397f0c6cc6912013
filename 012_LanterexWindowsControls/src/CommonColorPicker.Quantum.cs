/*
 * Builds the two fixed palettes the picker offers: a short row of standard colours and a larger
 * grid of available colours. Each factory method returns a new ObservableCollection on every call,
 * so separate picker instances never share one list. Every entry goes through CreateColorItem,
 * which pairs an opaque WPF Color with a text label made from its channel values. The constructor
 * calls the standard factory first and the available one second, and assigns the results to
 * StandardColors and AvailableColors.
 */
using System.Windows.Media;

namespace Lanterex.Windows.Controls
{
    public partial class CommonColorPicker
    {
        /// <summary>
        /// Ten entries in a fixed order: white, grey and black first, then the primary and
        /// secondary colours, with orange (255, 128, 0) among them; the collection keeps this
        /// order.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ColorItem> CreateQuantumStandardColors()
        {
            return new System.Collections.ObjectModel.ObservableCollection<ColorItem>
            {
                CreateColorItem(255, 255, 255),
                CreateColorItem(128, 128, 128),
                CreateColorItem(0, 0, 0),
                CreateColorItem(255, 0, 0),
                CreateColorItem(0, 255, 0),
                CreateColorItem(0, 0, 255),
                CreateColorItem(255, 255, 0),
                CreateColorItem(255, 128, 0),
                CreateColorItem(0, 255, 255),
                CreateColorItem(255, 0, 255)
            };
        }

        /// <summary>
        /// Entries stay in the order written here, and the same channel values can appear more than
        /// once. The last ten entries form a grey ramp from white (255) down to black (0), with
        /// uneven steps such as 236, 204, 172 and 160.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ColorItem> CreateQuantumAvailableColors()
        {
            return new System.Collections.ObjectModel.ObservableCollection<ColorItem>
            {
                 CreateColorItem(0, 51, 102),
                 CreateColorItem(51, 102, 153),
                 CreateColorItem(0, 51, 153),
                 CreateColorItem(0, 0, 204),
                 CreateColorItem(0, 0, 102),
                 CreateColorItem(0, 102, 255),
                 CreateColorItem(51, 51, 153),
                 CreateColorItem(102, 102, 153),
                 CreateColorItem(102, 0, 204),
                 CreateColorItem(102, 0, 255),
                 CreateColorItem(0, 102, 102),
                 CreateColorItem(0, 153, 204),
                 CreateColorItem(0, 0, 255),
                 CreateColorItem(51, 51, 153),
                 CreateColorItem(51, 51, 153),
                 CreateColorItem(51, 51, 204),
                 CreateColorItem(102, 102, 255),
                 CreateColorItem(153, 102, 255),
                 CreateColorItem(153, 51, 255),
                 CreateColorItem(153, 0, 204),
                 CreateColorItem(51, 153, 102),
                 CreateColorItem(0, 255, 153),
                 CreateColorItem(102, 255, 204),
                 CreateColorItem(0, 255, 255),
                 CreateColorItem(51, 204, 255),
                 CreateColorItem(153, 204, 255),
                 CreateColorItem(255, 153, 204),
                 CreateColorItem(204, 0, 153),
                 CreateColorItem(153, 0, 153),
                 CreateColorItem(102, 0, 51),
                 CreateColorItem(0, 102, 0),
                 CreateColorItem(0, 255, 0),
                 CreateColorItem(204, 255, 255),
                 CreateColorItem(204, 236, 255),
                 CreateColorItem(255, 255, 204),
                 CreateColorItem(255, 204, 204),
                 CreateColorItem(255, 153, 153),
                 CreateColorItem(255, 51, 204),
                 CreateColorItem(153, 51, 102),
                 CreateColorItem(102, 0, 102),
                 CreateColorItem(102, 153, 0),
                 CreateColorItem(153, 255, 51),
                 CreateColorItem(204, 255, 102),
                 CreateColorItem(255, 255, 153),
                 CreateColorItem(255, 204, 102),
                 CreateColorItem(255, 153, 102),
                 CreateColorItem(255, 0, 0),
                 CreateColorItem(255, 0, 102),
                 CreateColorItem(204, 0, 102),
                 CreateColorItem(204, 0, 0),
                 CreateColorItem(128, 128, 0),
                 CreateColorItem(153, 102, 51),
                 CreateColorItem(204, 204, 0),
                 CreateColorItem(255, 255, 0),
                 CreateColorItem(204, 153, 0),
                 CreateColorItem(255, 153, 0),
                 CreateColorItem(255, 102, 0),
                 CreateColorItem(153, 0, 0),
                 CreateColorItem(204, 102, 0),
                 CreateColorItem(153, 51, 0),
                 CreateColorItem(255, 255, 255),
                 CreateColorItem(236, 236, 236),
                 CreateColorItem(204, 204, 204),
                 CreateColorItem(172, 172, 172),
                 CreateColorItem(160, 160, 160),
                 CreateColorItem(128, 128, 128),
                 CreateColorItem(96, 96, 96),
                 CreateColorItem(64, 64, 64),
                 CreateColorItem(32, 32, 32),
                 CreateColorItem(0, 0, 0),
            };
        }

        /// <summary>
        /// Color.FromRgb sets alpha to 255, so every swatch built here is fully opaque.
        /// </summary>
        private ColorItem CreateColorItem(byte r, byte g, byte b)
        {
            // The label is just the three decimal channel values joined by a comma and a space.
            // For example, r=255, g=128, b=0 gives the label "255, 128, 0"; no colour name is
            // looked up.
            return new ColorItem(Color.FromRgb(r, g, b), string.Format("{0}, {1}, {2}", r, g, b));
        }
    }
}
