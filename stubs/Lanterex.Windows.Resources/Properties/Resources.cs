// Stand-in for the maker's Lanterex.Windows.Resources library: the shared captions that the control
// library reads as properties, each looked up through ResourceManagerService. Only the control
// library sees it, so the programs' own Properties.Resources stay unambiguous beside this namespace.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Lanterex.Windows.Controls")]

namespace Lanterex.Windows.Resources.Properties
{
    internal static class Resources
    {
        public static string Fixed_OK => ResourceManagerService.Instance.GetResourceString("Fixed_OK");
    }
}
