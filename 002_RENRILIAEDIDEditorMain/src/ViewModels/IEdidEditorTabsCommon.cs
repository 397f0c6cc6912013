/*
 * Shared contract for editor tabs: ApplyChanges takes an untyped argument, so each implementer
 * decides what it accepts.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IEdidEditorTabsCommon
    {
        #region Methods

        void ApplyChanges(object o);

        #endregion Methods
    }
}
