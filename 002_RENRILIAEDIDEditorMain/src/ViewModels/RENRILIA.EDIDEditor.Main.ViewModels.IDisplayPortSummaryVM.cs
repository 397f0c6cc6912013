/*
 * A summary view model that adds only an audio type string.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IDisplayPortSummaryVM : ISummaryVM
    {
       string AudioType { get; }
    }
}
