// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: loads the modules of a MEF container.
// It touches no WPF type, so module discovery runs without WPF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>Creates every module exported with <see cref="ModuleExportAttribute"/> in a container and initialises it.</summary>
    public class MefModuleManager
    {
        private readonly ExportProvider m_Container;

        public MefModuleManager(ExportProvider container)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            m_Container = container;
        }

        /// <summary>Creates each exported module (MEF satisfies its imports), initialises it and returns the modules in the catalog's order.</summary>
        public IList<IModule> Run()
        {
            List<IModule> modules = new List<IModule>();
            foreach (Lazy<IModule> export in m_Container.GetExports<IModule>())
            {
                IModule module = export.Value;
                module.Initialize();
                modules.Add(module);
            }
            return modules;
        }
    }
}
