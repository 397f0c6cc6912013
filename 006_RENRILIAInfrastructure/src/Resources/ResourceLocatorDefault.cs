using Lanterex.Windows.Resources.Properties;
using RENRILIA.Infrastructure.Contracts.Resources;

namespace RENRILIA.Infrastructure.Resources
{
    /// <summary>Finds strings in the resource managers registered with the shared resource service.</summary>
    public class ResourceLocatorDefault : IResourceLocator
    {
        public static ResourceLocatorDefault Instance { get; } = new ResourceLocatorDefault();

        public string GetResourceString(string key)
        {
            return ResourceManagerService.Instance.GetResourceString(key);
        }
    }
}
