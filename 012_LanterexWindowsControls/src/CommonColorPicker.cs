/*
 * Loads the control's markup, then fills the standard and available palettes from the fixed colour
 * sets.
 */
using System.Windows;

namespace Lanterex.Windows.Controls
{
    public partial class CommonColorPicker : ColorPicker
    {
        public CommonColorPicker()
        {
            InitializeComponent();

            StandardColors = CreateQuantumStandardColors();
            AvailableColors = CreateQuantumAvailableColors();
        }
    }
}
