// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry serves for .NET 10: the region manager's contract.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>Places views into the elements that carry a region name.</summary>
    public interface IRegionManager
    {
        /// <summary>Registers a view for a region: it is created once and shown in the element named <paramref name="regionName"/>, now or when that element loads.</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}
