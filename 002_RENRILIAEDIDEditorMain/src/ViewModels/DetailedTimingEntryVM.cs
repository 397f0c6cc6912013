/*
 * Represents one detailed timing entry in the editor. It wraps an entry argument, lazily builds an
 * editable timing view model from the argument's descriptor, and exposes commands, stereo-mode
 * choices and a one-line summary to the view. Picking a preset copies every timing value from the
 * preset's descriptor into that editable model, then raises change notifications so the summary
 * and editor refresh. Stereo mode goes through a wrapper whose setter lambda writes straight into
 * the argument's descriptor. Add and remove requests are forwarded to the argument, which handles
 * the list of entries itself.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class DetailedTimingEntryVM : DirtyableObserverVM, IDetailedTimingEntryVM
    {
        #region Fields

        private readonly IDetailedTimingEntryArgument _detailedTimingEntryArgument;
        /// <summary>
        /// The placeholders are horizontal active time, vertical active time, the i/p letter,
        /// vertical frequency with its unit text, pixel clock, and the pixel clock suffix text.
        /// </summary>
        private const string DetailedTimingSummaryFormat = "{0} x {1}{2} @{3}, {4} {5}";
        private CommandControl _ShowCvtCalculatorCommand;
        private IPreferredDetailedTimingVM _editableParameters;
        private bool _isDetailedParametersShown;
        private IDetailedTimingPreset _selectedDetailedTimingPreset;
        private ObservableCollection<IStereoModeVM> _stereoModeOptions;
        private ParameterWrapperVM<IStereoModeVM> _selectedStereoMode;
        private CommandControl _removeDetailedTimingCommand;
        private CommandControl _addDetailedTimingCommand;

        #endregion

        #region Constructors

        public DetailedTimingEntryVM(IDetailedTimingEntryArgument detailedTimingEntryArgument)
        {
            _detailedTimingEntryArgument = detailedTimingEntryArgument;
            // The locator is assigned before InitializeDirtyableCollection runs. Anything built
            // during that call that reads labels from ResourceLocator, such as the stereo options
            // reached through SelectedStereoMode, therefore finds it already set.
            ResourceLocator = ResourceLocatorDefault.Instance;
            InitializeDirtyableCollection();
        }

        #endregion

        #region Properties

        public CommandControl ShowCvtCalculatorCommand
        {
            // Built on first read and reused, so every later read returns the same command.
            get { return _ShowCvtCalculatorCommand ?? (_ShowCvtCalculatorCommand = OpenCVTCalculator()); }
        }

        private CommandControl OpenCVTCalculator()
        {
            return new CommandControl { CommandReceiver = new CommandReceiverDelegate(ShowCVTCalculator) };
        }

        /// <summary>
        /// Opens the CVT calculator as a modal dialog over the cached EditableParameters instance,
        /// and disposes the presenter once ShowDialog returns.
        /// </summary>
        private void ShowCVTCalculator(object obj)
        {
            var presenter = new CVTCalculatorPresenter(EditableParameters);
            presenter.ShowDialog();
            presenter.Dispose();
        }

        public string DetailedTimingSummary
        {
            // Recomputed on every read rather than stored. The view only sees a new value when
            // PropertyChanged is raised for it, as the SelectedDetailedTimingPreset setter does.
            get
            {
                // A true IsInterlaced.Value gives "i" and false gives "p". Example: parameters
                // that render as 1920, 1080, 60 and 148.5 on a progressive entry give "1920 x
                // 1080p @60 " + Fixed_Hz text + ", 148.5 " + Fixed_PixelClockSuffix text. The
                // parameter objects themselves are passed, so the output depends on their string
                // conversion.
                string isInterlaced = EditableParameters.IsInterlaced.Value ? "i" : "p";
                return string.Format(DetailedTimingSummaryFormat,
                                     EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime,
                                     EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].ActiveTime,
                                     isInterlaced,
                                     EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Frequency + " " + ResourceLocator.GetResourceString("Fixed_Hz"),
                                     EditableParameters.PixelClock,
                                     ResourceLocator.GetResourceString("Fixed_PixelClockSuffix"));
            }
        }

        public IDetailedTimingEntryArgument DetailedTimingEntryArgument
        {
            get { return _detailedTimingEntryArgument; }
        }

        public ObservableCollection<IDetailedTimingPreset> DetailedTimingPresets
        {
            get { return _detailedTimingEntryArgument.DetailedTimingPresets; }
        }

        public IPreferredDetailedTimingVM EditableParameters
        {
            get
            {
                // Built once from the argument's descriptor, one-based index, DTD location and
                // video format, and reused afterwards. This one instance is what SetSelectedPreset
                // writes into and what the CVT calculator receives. Reading it creates the object
                // even when the descriptor is null.
                return _editableParameters ?? (_editableParameters = new EditablePreferredDetailedTimingVM(_detailedTimingEntryArgument.DetailedTimingDescriptor, _detailedTimingEntryArgument.OneBaseIndex,
                                                                                                           _detailedTimingEntryArgument.DTDLocation, _detailedTimingEntryArgument.VideoFormat));
            }
        }

        public bool IsDetailedParametersShown
        {
            get { return _isDetailedParametersShown; }
            set
            {
                // Raises PropertyChanged on every assignment, including when the value is
                // unchanged.
                _isDetailedParametersShown = value;
                RaisePropertyChanged(() => IsDetailedParametersShown);
            }
        }

        public IDetailedTimingPreset SelectedDetailedTimingPreset
        {
            get { return _selectedDetailedTimingPreset; }
            set
            {
                // The field must be set before SetSelectedPreset runs, because that method reads
                // the property back. Setting null skips the copy but still raises both
                // notifications.
                _selectedDetailedTimingPreset = value;
                SetSelectedPreset();
                RaisePropertyChanged(() => EditableParameters);
                RaisePropertyChanged(() => DetailedTimingSummary);
            }
        }

        public bool IsRemovable
        {
            // Only the entry with index 1 reports false; any other index, including 0 or a
            // negative one, counts as removable. RemoveDetailedTimingHandler calls the argument
            // without consulting this value.
            get { return !(_detailedTimingEntryArgument.OneBaseIndex == 1); }
        }

        public ObservableCollection<IStereoModeVM> StereoModeOptions
        {
            get { return _stereoModeOptions ?? (_stereoModeOptions = InitializeStereoModeOptions()); }
        }

        public ParameterWrapperVM<IStereoModeVM> SelectedStereoMode
        {
            get
            {
                // The setter lambda writes the chosen option's StereoMode into the argument's
                // descriptor. The getter lambda returns the option whose StereoMode equals the
                // descriptor's, or null when none of the seven options match. Both lambdas
                // dereference DetailedTimingDescriptor, so running either with a null descriptor
                // throws.
                return _selectedStereoMode ?? (_selectedStereoMode = InitializeParameterWrapperVM(
                                                                         value => { _detailedTimingEntryArgument.DetailedTimingDescriptor.StereoMode = value.StereoMode; },
                                                                         () => StereoModeOptions.Where(x => x.StereoMode == _detailedTimingEntryArgument.DetailedTimingDescriptor.StereoMode).FirstOrDefault()));
            }
        }

        public static int PresetItemHeight
        {
            get { return 18; }
        }

        public static int MaxPresetSelectionHeight
        {
            // 18 * 21 = 378, the height of 21 preset rows.
            get { return PresetItemHeight * 21; }
        }

        public CommandControl RemoveDetailedTimingCommand
        {
            get { return _removeDetailedTimingCommand ?? (_removeDetailedTimingCommand = InitializeRemoveDetailedTimingCommand()); }
        }

        public CommandControl AddDetailedTimingCommand
        {
            get { return _addDetailedTimingCommand ?? (_addDetailedTimingCommand = InitializeAddDetailedTimingCommand()); }
        }

        #endregion

        #region Methods

        private ObservableCollection<IStereoModeVM> InitializeStereoModeOptions()
        {
            // Seven options in fixed order, each labelled through ResourceLocator. The list is
            // built once, on the first read of StereoModeOptions.
            return new ObservableCollection<IStereoModeVM>
                {
                    new StereoModeVM(StereoMode.NoStereo, ResourceLocator.GetResourceString("Fixed_NoStereo")),
                    new StereoModeVM(StereoMode.FieldSequentialRightImage, ResourceLocator.GetResourceString("Fixed_FieldSequentialRightImage")),
                    new StereoModeVM(StereoMode.FieldSequentialLeftImage, ResourceLocator.GetResourceString("Fixed_FieldSequentialLeftImage")),
                    new StereoModeVM(StereoMode.TwoWayInterleavedRightImage, ResourceLocator.GetResourceString("Fixed_TwoWayInterleavedRightImage")),
                    new StereoModeVM(StereoMode.TwoWayInterleavedLeftImage, ResourceLocator.GetResourceString("Fixed_TwoWayInterleavedLeftImage")),
                    new StereoModeVM(StereoMode.FourWayInterleaved, ResourceLocator.GetResourceString("Fixed_FourWayInterleaved")),
                    new StereoModeVM(StereoMode.SideBySideInterleaved, ResourceLocator.GetResourceString("Fixed_SideBySideInterleaved")),
                };
        }

        private void SetSelectedPreset()
        {
            // Reached with null when the selection is cleared; nothing is copied then.
            if (SelectedDetailedTimingPreset == null)
            {
                return;
            }

            // Numeric preset values are copied as their ToString text into the matching editable
            // parameter, horizontal before vertical for each pair.
            EditableParameters.PixelClock.Value = SelectedDetailedTimingPreset.DetailedTimingDescriptor.PixelClock.ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ActiveTime.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].ActiveTime.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.Vertical].ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].BlankingTime.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].BlankingTime.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.Vertical].ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Border.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Border.Value = SelectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.Vertical].ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].SyncOffset.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].SyncOffset.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.Vertical].ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].SyncPulseWidth.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].SyncPulseWidth.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.Vertical].ToString();

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].ImageSize.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].ImageSize.Value = SelectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.Vertical].ToString();

            // Polarity, and IsInterlaced below, are assigned directly without ToString conversion.
            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Polarity.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.Horizontal];
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Polarity.Value = SelectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.Vertical];

            EditableParameters.DetailedTimingDescriptors[Orientation.Horizontal].Frequency.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.Horizontal].ToString();
            EditableParameters.DetailedTimingDescriptors[Orientation.Vertical].Frequency.Value =
                SelectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.Vertical].ToString();

            EditableParameters.IsInterlaced.Value = SelectedDetailedTimingPreset.DetailedTimingDescriptor.IsInterlaced;

            // Set through the SelectedStereoMode wrapper rather than on EditableParameters. It
            // becomes null when the preset's mode matches none of the seven options.
            SelectedStereoMode.Value = StereoModeOptions.Where(x => x.StereoMode == SelectedDetailedTimingPreset.DetailedTimingDescriptor.StereoMode).FirstOrDefault();
        }

        private CommandControl InitializeRemoveDetailedTimingCommand()
        {
            return new CommandControl {CommandReceiver = new CommandReceiverDelegate(RemoveDetailedTimingHandler)};
        }

        private CommandControl InitializeAddDetailedTimingCommand()
        {
            return new CommandControl { CommandReceiver = new CommandReceiverDelegate(AddDetailedTimingHandler) };
        }

        /// <summary>
        /// The command parameter is ignored; the argument performs the removal.
        /// </summary>
        private void RemoveDetailedTimingHandler(object o)
        {
            _detailedTimingEntryArgument.RemoveDetailedTiming();
        }

        private void AddDetailedTimingHandler(object o)
        {
            // The command parameter is ignored; the argument performs the insertion.
            _detailedTimingEntryArgument.AddDetailedTiming();
        }

        private void InitializeDirtyableCollection()
        {
            // Both objects are created and handed to the inherited Add only when the argument
            // carries a descriptor; otherwise neither is built here.
            if (_detailedTimingEntryArgument.DetailedTimingDescriptor != null)
            {
                Add(EditableParameters);
                Add(SelectedStereoMode);
            }
        }

        private ParameterWrapperVM<IStereoModeVM> InitializeParameterWrapperVM(Action<IStereoModeVM> setValueAction, Func<IStereoModeVM> getValue)
        {
            // The new wrapper passes through the inherited Disposable before it is marked
            // dirtyable. The third constructor argument is null.
            var parameter = Disposable(new ParameterWrapperVM<IStereoModeVM>(setValueAction, getValue, null));
            parameter.IsDirtyable = true;
            return parameter;
        }

        #endregion
    }
}
