/*
 * Base for the descriptor view models: a header string plus report-row generation.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IDescriptorVM : IViewModel, IReportRowContent
    {
        string DescriptorHeader { get; }
    }
}
