// Stand-in for the maker's Lanterex.Windows.Resources library: the shared captions that other
// libraries read as properties, each looked up through ResourceManagerService.
namespace Lanterex.Windows.Resources.Properties
{
    public static class Resources
    {
        public static string Fixed_OK => ResourceManagerService.Instance.GetResourceString("Fixed_OK");
    }
}
