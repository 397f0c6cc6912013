/*
 * Reports the number of extension blocks as an integer, with report rows.
 */
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IExtensionDetailsVM : IViewModel, IReportRowContent
    {
        int NumberOfExtensionBlock { get; }
    }
}
