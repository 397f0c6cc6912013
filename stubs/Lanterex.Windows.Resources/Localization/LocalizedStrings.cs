// Stand-in for the maker's Lanterex.Windows.Resources library: the localization namespace that
// control libraries import (nothing here reads a member of it yet).
namespace Lanterex.Windows.Resources.Localization
{
    public class LocalizedStrings
    {
    }
}
