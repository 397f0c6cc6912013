/*
 * Contract for editing standard timings as an observable collection of selectable items; both the
 * items and their owner implement IDirtyable.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.ObjectModel;

    using RENRILIA.Infrastructure.Interfaces;

    public interface IEditableStandardTimingsVM : IViewModel, IDirtyable
    {
        #region Properties

        ObservableCollection<ISelectableStandardTimingVM> SelectableStandardTimings { get; }

        #endregion Properties
    }
}
