/*
 * Base display parameters view model with interface, image size and power management text, which
 * the VGA and v1.4 variants extend.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IDisplayParametersVM : IViewModel, IReportRowContent
    {
        string VideoSignalInterface { get; }
        string MaxImageSize { get; }
        string PowerManagement { get; }
    }
}
