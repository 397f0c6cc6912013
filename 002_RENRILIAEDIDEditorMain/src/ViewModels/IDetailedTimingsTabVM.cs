/*
 * Contract for the detailed timings tab: an observable list of entry view models and a preset
 * collection, with ApplyChanges inherited from IEdidEditorTabsCommon.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.ObjectModel;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IDetailedTimingsTabVM : IEdidEditorTabsCommon, IViewModel
    {
        #region Properties

        ObservableCollection<IDetailedTimingEntryVM> DetailedTimings { get; }

        ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets { get; }

        #endregion Properties
    }
}
