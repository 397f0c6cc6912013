/*
 * Code-behind for a XAML resource dictionary; its constructor loads the markup.
 */
using System.Windows;

namespace Lanterex.Windows.Controls.Sync.Typography
{
    public partial class Typography : ResourceDictionary
    {
        public Typography()
        {
            InitializeComponent();
        }
    }
}
