/*
 * A descriptor view model that holds a list of colour point view models.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;

    public interface IColorPointDescriptorVM : IDescriptorVM
    {
        IList<IColorPointVM> ColorPointVMs { get; }
    }
}
