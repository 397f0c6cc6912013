// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: the MEF bootstrapper a shell derives from.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Starts a MEF application: fills the catalog, builds the container (with an <see cref="IRegionManager"/> export),
    /// creates and initialises the shell, then creates and initialises the exported modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        /// <summary>The catalog the container is built on; add the modules' assemblies to it in <see cref="ConfigureAggregateCatalog"/>.</summary>
        protected AggregateCatalog AggregateCatalog { get; private set; }

        protected CompositionContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        public void Run()
        {
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = new CompositionContainer(AggregateCatalog);
            ConfigureContainer();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
            InitializeModules();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        /// <summary>Exports the region manager, so that modules can import <see cref="IRegionManager"/>.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
        }

        protected abstract DependencyObject CreateShell();

        /// <summary>Called after the shell is created, before the modules initialise (e.g. to show the shell).</summary>
        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            new MefModuleManager(Container).Run();
        }
    }
}
