/*
 * Contract for the IT timings tab, combining the established and standard timings editors behind
 * read-only properties, with ApplyChanges from IEdidEditorTabsCommon.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IITTimingsTabVM : IEdidEditorTabsCommon, IViewModel
    {
        #region Properties

        IEditableEstablishedTimingsVM EditableEstablishedTimingsVM { get; }

        IEditableStandardTimingsVM EditableStandardTimingsVM { get; }

        #endregion Properties
    }
}
