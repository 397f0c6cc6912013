/*
 * One standard timing row: its one-based index, an enabled flag and an aspect ratio choice wrapped
 * in ParameterWrapperVM, the current timing and chosen preset, and the aspect ratio options, with
 * IDirtyable reporting edits.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.ObjectModel;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Interfaces;
    using RENRILIA.Infrastructure.ViewModels.ParametersVM;

    public interface ISelectableStandardTimingVM : IViewModel, IDirtyable
    {
        #region Properties

        int OneBaseIndex { get; }

        ParameterWrapperVM<bool> IsEnabled { get; }

        IStandardTiming StandardTiming { get; }

        ObservableCollection<IAspectRatioVM> AspectRatioOptions { get; }

        ParameterWrapperVM<IAspectRatioVM> SelectedAspectRatio { get; }

        /// <summary>
        /// Read-only here, so any change of preset has to go through the implementing object rather
        /// than through a binding on this property.
        /// </summary>
        IStandardTiming SelectedTimingPreset { get; }

        #endregion Properties
    }
}
