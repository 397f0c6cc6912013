/*
 * Design-mode test for controls; the one test the library holds is AboutBoxViewModel's.
 */
namespace Lanterex.Windows.Controls.Helpers
{
    using Lanterex.Windows.Controls.AboutBox;

    public static class DesignerPropertiesHelper
    {
        public static bool IsInDesignModeStatic
        {
            get { return AboutBoxViewModel.IsInDesignModeStatic; }
        }
    }
}
