/*
 * Combines the editor tab contract and IViewModel into one type, adding no members.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICETimingsTabVM : IEdidEditorTabsCommon, IViewModel
    {
    }
}
