// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: the MEF export of a module.
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>Exports a class as an <see cref="IModule"/>, so that <see cref="MefModuleManager"/> finds it in a MEF catalog.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(IModule))
        {
            ModuleType = moduleType;
        }

        /// <summary>The module's type (also the export's metadata).</summary>
        public Type ModuleType { get; private set; }
    }
}
