// Stand-in for the maker's Lanterex.Windows.Resources library: the shared string service.
// It looks a key up in the resource managers that programs register, then in its own Strings.resx.
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Lanterex.Windows.Resources.Properties
{
    public sealed class ResourceManagerService
    {
        private readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();
        private readonly ResourceManager _own =
            new ResourceManager("Lanterex.Windows.Resources.Properties.Strings", typeof(ResourceManagerService).Assembly);

        public static ResourceManagerService Instance { get; } = new ResourceManagerService();

        private ResourceManagerService()
        {
        }

        public void RegisterManager(string name, ResourceManager manager)
        {
            lock (_managers)
                _managers[name] = manager;
        }

        public void UnregisterManager(string name)
        {
            lock (_managers)
                _managers.Remove(name);
        }

        /// <summary>The string stored under the key, or the key itself where none holds it.</summary>
        public string GetResourceString(string key)
        {
            lock (_managers)
            {
                foreach (var manager in _managers.Values)
                {
                    var value = manager.GetString(key, CultureInfo.CurrentUICulture);
                    if (value != null)
                        return value;
                }
            }

            return _own.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }
    }
}
