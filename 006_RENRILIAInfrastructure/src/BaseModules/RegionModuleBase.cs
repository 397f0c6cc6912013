using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace RENRILIA.Infrastructure.BaseModules
{
    /// <summary>
    /// A module that shows its views in the shell's regions: initialising it registers its services first.
    /// The region manager is imported from the shell's composition container.
    /// </summary>
    public abstract class RegionModuleBase : IModule
    {
        [Import]
        protected IRegionManager m_RegionManager;

        public virtual void Initialize()
        {
            RegisterServices();
        }

        protected abstract void RegisterServices();
    }
}
