// Stand-in for the maker's Lanterex.Windows.Resources library: the localization namespace that
// control libraries import; an indexer that gives views the shared string of a key.
using Lanterex.Windows.Resources.Properties;

namespace Lanterex.Windows.Resources.Localization
{
    public class LocalizedStrings
    {
        public string this[string key] => ResourceManagerService.Instance.GetResourceString(key);
    }
}
