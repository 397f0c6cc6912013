/*
 * Contract for one editable detailed timing: it shows a summary, lets the user pick a preset or
 * edit parameters and choose a stereo mode, and exposes add and remove commands, while IDirtyable
 * reports unsaved edits.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.ObjectModel;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Interfaces;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;

    public interface IDetailedTimingEntryVM : IViewModel, IDirtyable
    {
        #region Properties

        string DetailedTimingSummary { get; }

        bool IsDetailedParametersShown { get; set; }

        ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets { get; }

        /// <summary>
        /// Settable so a view can bind a choice from the DetailedTimingPresets collection exposed
        /// alongside it.
        /// </summary>
        IDetailedTimingPreset SelectedDetailedTimingPreset { get; set; }

        IPreferredDetailedTimingVM EditableParameters { get; }

        bool IsRemovable { get; }

        ObservableCollection<IStereoModeVM> StereoModeOptions { get; }

        /// <summary>
        /// Unlike StereoModeOptions, the selection is wrapped in ParameterWrapperVM rather than
        /// exposed as a plain value.
        /// </summary>
        ParameterWrapperVM<IStereoModeVM> SelectedStereoMode { get; }

        CommandControl RemoveDetailedTimingCommand { get; }

        CommandControl AddDetailedTimingCommand { get; }

        #endregion Properties
    }
}
