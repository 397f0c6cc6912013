// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: the module contract.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module that the bootstrapper finds, creates and initialises.</summary>
    public interface IModule
    {
        /// <summary>Called once, after the module has been created and its imports satisfied.</summary>
        void Initialize();
    }
}
