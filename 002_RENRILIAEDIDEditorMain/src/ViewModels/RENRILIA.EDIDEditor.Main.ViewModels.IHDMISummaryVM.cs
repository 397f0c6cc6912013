/*
 * Adds maximum TMDS, audio type and 3D support strings to the common summary view model.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IHDMISummaryVM : ISummaryVM
    {
        string MaxTMDS { get; }
        string AudioType { get; }
        string SupportFor3D { get; }
    }
}
