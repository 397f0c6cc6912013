/*
 * Builds the standard timing rows for the editor: one enabled row per supported timing, then
 * disabled placeholder rows until there are eight. Rows are numbered from 1 and all share one
 * aspect-ratio option list and one preset list, both created lazily on first use. Every row is
 * passed to the inherited Add as well as collected.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class EditableStandardTimingsVM : DirtyableObserverVM, IEditableStandardTimingsVM
    {
        #region Fields

        private readonly IList<IStandardTiming> _supportedStandardTimings;
        private readonly IPresetFacade _presetFacade;
        private ObservableCollection<ISelectableStandardTimingVM> _selectableStandardTimings;
        private ObservableCollection<IAspectRatioVM> _aspectRatioOptions;
        private ObservableCollection<IStandardTiming> _standardTimingPresets;

        #endregion

        #region Constructors

        public EditableStandardTimingsVM(IList<IStandardTiming> supportedStandardTimings, IPresetFacade presetFacade)
        {
            // Only the references are stored; the facade is first read when StandardTimingPresets
            // is needed.
            _supportedStandardTimings = supportedStandardTimings;
            _presetFacade = presetFacade;
        }

        #endregion

        #region Properties

        public ObservableCollection<ISelectableStandardTimingVM> SelectableStandardTimings
        {
            // Built on first read; later reads return the same collection.
            get { return _selectableStandardTimings ?? (_selectableStandardTimings = InitializeSelectableStandardTimings()); }
        }

        private ObservableCollection<ISelectableStandardTimingVM> InitializeSelectableStandardTimings()
        {
            var standardTimings = new ObservableCollection<ISelectableStandardTimingVM>();

            // Numbering runs on across both loops, so placeholders follow the supported rows. With
            // 5 supported timings, rows 1 to 5 are enabled and rows 6 to 8 are placeholders.
            var oneBaseTiming = 1;

            foreach (var standardTiming in _supportedStandardTimings)
            {

                var timing = CreateSelectableStandardTiming(oneBaseTiming, true, standardTiming);
                standardTimings.Add(timing);
                Add(timing);
                oneBaseTiming++;
            }

            //create N amount of disable SelectableStandardTimings up to 8 for display purposes.
            if (standardTimings.Count < 8)
            {
                // Starts at the current count, so no placeholders are added when there are 8 or
                // more supported timings; with 10, the result is 10 enabled rows.
                for (int i = standardTimings.Count; i < 8; i++)
                {
                    var timing = CreateSelectableStandardTiming(oneBaseTiming, false, EmptyStandardTiming);
                    standardTimings.Add(timing);
                    Add(timing);
                    oneBaseTiming++;
                }
            }

            return standardTimings;
        }

        private ObservableCollection<IAspectRatioVM> AspectRatioOptions
        {
            get { return _aspectRatioOptions ?? (_aspectRatioOptions = InitializeAspectRatioOptions()); }
        }

        private static ObservableCollection<IAspectRatioVM> InitializeAspectRatioOptions()
        {
            var aspectRatios = new ObservableCollection<IAspectRatioVM>();

            // One AspectRatioVM for each AspectRatioOption value, in the order Enum.GetValues
            // returns them.
            foreach (AspectRatioOption o in Enum.GetValues(typeof(AspectRatioOption)))
            {
                aspectRatios.Add(new AspectRatioVM(o));
            }

            return aspectRatios;
        }

        private ISelectableStandardTimingVM CreateSelectableStandardTiming(int oneBaseIndex, bool isEnabled, IStandardTiming standardTiming)
        {
            // Every row receives the same AspectRatioOptions and StandardTimingPresets instances.
            return new SelectableStandardTimingVM(oneBaseIndex, isEnabled, standardTiming, AspectRatioOptions, StandardTimingPresets);
        }

        private static IStandardTiming EmptyStandardTiming
        {
            get
            {
                // A new 256 x 160, 16:10, 60 Hz timing is returned on every read, so placeholder
                // rows never share an instance.
                return new StandardTiming
                    {
                        ActivePixels = 
                            {
                               {Orientation.Horizontal, 256},
                               {Orientation.Vertical, 160}
                            },
                        AspectRatio = AspectRatioOption.Option16x10,
                        RefreshRate = 60,
                    };
            }
        }

        private ObservableCollection<IStandardTiming> StandardTimingPresets
        {
            // Copies the facade's presets into a new collection once. Later changes to the
            // facade's sequence are not seen here.
            get { return _standardTimingPresets ?? (_standardTimingPresets = new ObservableCollection<IStandardTiming>(_presetFacade.StandardTimingPresets)); }
        }
        #endregion
    }
}
