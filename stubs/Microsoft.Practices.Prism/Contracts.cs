// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no package registry serves: the module and
// region-manager contracts that the infrastructure's module base uses.
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module that the shell loads and initialises.</summary>
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>Puts views into the shell's named regions.</summary>
    public interface IRegionManager
    {
        /// <summary>Shows the view that the function makes in the region of that name.</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}
