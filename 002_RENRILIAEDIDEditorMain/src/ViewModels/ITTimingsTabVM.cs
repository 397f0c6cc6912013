/*
 * Edits the monitor's established and standard timings through two child view models and offers
 * apply and discard commands. The constructor creates both children and registers them with the
 * base class. A handler re-evaluates the commands whenever IsDirty or IsSavable changes. Applying
 * saves, rebuilds the supported standard timings list in place from the enabled entries, then
 * calls the apply callback. Discarding only calls the discard callback. Both commands first set
 * the current tab index to 2.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region using

    using System;
    using System.Collections.Generic;

    using RENRILIA.Infrastructure.Composition;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Conditions;
    using RENRILIA.Infrastructure.Helpers;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.Services;
    using RENRILIA.Infrastructure.ViewModels;

    using RENRILIA.EDIDEditor.Main.Interfaces;
    using RENRILIA.EDIDEditor.Facade;
    using RENRILIA.EDIDEditor.Model;

    #endregion //using

    /// <summary>
    /// IT Timings tab view model
    /// </summary>
    public class ITTimingsTabVM : DirtyableObserverVM, IITTimingsTabVM, IEdidEditorTabsCommon
    {

        #region fields

        private readonly IList<string> _supportedEstablishedTimings;
        /// <summary>
        /// This is the caller's list instance, and the same instance is passed to the standard
        /// timings child. ApplyChanges clears and refills it in place, so the caller sees the
        /// applied selection through this reference.
        /// </summary>
        private readonly IList<IStandardTiming> _supportedStandardTimings;
        private readonly IPresetFacade _presetFacade;
        /// <summary>
        /// Either callback may be null; both are invoked with a null-conditional call.
        /// </summary>
        private readonly Action _applyChanges;
        private readonly Action _discardChanges;
        private ICurrentTabService _currentTabService;
        private IEditableEstablishedTimingsVM _editableEstablishedTimingsVM;
        private IEditableStandardTimingsVM _editableStandardTimingsVM;
        private CommandControl _applyChangesCommand;
        private CommandControl _discardChangesCommand;

        #endregion //fields

        #region constructor
		
        /// <summary>
        /// constructor
        /// </summary>
        public ITTimingsTabVM(
            IList<string> supportedEstablishedTimings,
            IList<IStandardTiming> supportedStandardTimings,
            IPresetFacade presetFacade,
            Action applyChanges,
            Action discardChanges)
        {
            _supportedEstablishedTimings = supportedEstablishedTimings;
            _supportedStandardTimings = supportedStandardTimings;
            _presetFacade = presetFacade;
            _applyChanges = applyChanges;
            _discardChanges = discardChanges;
            ResourceLocator = ResourceLocatorDefault.Instance;
            SubscribeToEvents();
            // This touches the lazy properties, so both children are created here from the lists
            // and facade assigned above. Moving it before those assignments would build the
            // children with null arguments.
            InitializeDirtyableCollection();
            // The service is fetched last. It is only read inside the command handlers, which run
            // after construction.
            _currentTabService = ServiceContainer.Instance.GetService<ICurrentTabService>();
        }

        #endregion //constructor

        #region properties
       
        /// <summary>
        /// Gets the <see cref="IEditableEstablishedTimingsVM"/> interface.
        /// </summary>
        public IEditableEstablishedTimingsVM EditableEstablishedTimingsVM
        {
            get
            {
                // Created on first access, which happens during construction through
                // InitializeDirtyableCollection.
                return _editableEstablishedTimingsVM ?? (_editableEstablishedTimingsVM = new EditableEstablishedTimingsVM(_supportedEstablishedTimings));
            }
        }

        /// <summary>
        /// Gets the <see cref="IEditableStandardTimingsVM"/> interface.
        /// </summary>
        public IEditableStandardTimingsVM EditableStandardTimingsVM
        {
            get
            {
                return _editableStandardTimingsVM ?? (_editableStandardTimingsVM = new EditableStandardTimingsVM(_supportedStandardTimings, _presetFacade));
            }
        }

        #endregion //properties

        #region methods

        #region private

        /// <summary>
        /// Linear search that returns the index of the first supported timing matching on
        /// horizontal active pixels, aspect ratio and refresh rate, or -1 if none match. Vertical
        /// pixels are not compared. For example, with a list holding 1024 at 4:3 and 60 Hz, then
        /// 1280 at 16:9 and 60 Hz, a selection of 1280 at 16:9 and 60 Hz returns 1.
        /// </summary>
        private int CompareSupportedSTToSelectableST(ISelectableStandardTimingVM stdTiming)
        {
            int index = 0;
            foreach (IStandardTiming timing in _supportedStandardTimings)
            {
                if (timing.ActivePixels[Orientation.Horizontal] == stdTiming.StandardTiming.ActivePixels[Orientation.Horizontal]
                    && timing.AspectRatio == stdTiming.StandardTiming.AspectRatio
                    && timing.RefreshRate == stdTiming.StandardTiming.RefreshRate)
                {
                    return index;
                }
                index++;
            }

            return -1;
        }

        private void AddSelectedStandardTimingToDto(ISelectableStandardTimingVM stdTiming)
        {
            // Because the list is cleared before the rebuild, this compares only against entries
            // already re-added in this pass. In effect it drops a second enabled timing with the
            // same three keys.
            if (CompareSupportedSTToSelectableST(stdTiming) == -1)
            {
                _supportedStandardTimings.Add(stdTiming.StandardTiming);
            }
        }

        private void UpdateUnselectedStandardTimings()
        {
            // The list is emptied first. If no selectable timing is enabled, it stays empty.
            _supportedStandardTimings.Clear();
            foreach (ISelectableStandardTimingVM stdTiming in EditableStandardTimingsVM.SelectableStandardTimings)
            {
                if (stdTiming.IsEnabled.Value)
                {
                    AddSelectedStandardTimingToDto(stdTiming);
                }
            }
        }

        private void ApplyChangesAndUpdateTabIndex(object obj)
        {
            // The tab index is set before the changes are applied.
            _currentTabService.IndexOfCurrentTab = 2;
            ApplyChanges(obj);
        }

        #endregion //private

        #endregion //methods

        #region commands
        /// <summary>
        /// ApplyChanges
        /// </summary>
        public void ApplyChanges(object o)
        {
            // Save runs before the list is rebuilt and before the callback fires, so the callback
            // sees the rebuilt list.
            Save();
            UpdateUnselectedStandardTimings();
            _applyChanges?.Invoke();
        }

        /// <summary>
        /// Gets the ApplyChangesCommand
        /// </summary>
        public CommandControl ApplyChangesCommand
        {
            get
            {
                // Created on first access, which happens at the latest inside the PropertyChanged
                // handler.
                return _applyChangesCommand ?? (_applyChangesCommand = InitializeApplyChangesCommand());
            }
        }
        private CommandControl InitializeApplyChangesCommand()
        {
            var command = new CommandControl { CommandReceiver = new CommandReceiverDelegate(ApplyChangesAndUpdateTabIndex) };
            // Apply's enabled state depends on both IsDirty and IsSavable.
            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));
            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsSavable));
            return command;
        }

        /// <summary>
        /// Gets the DiscardChangesCommand
        /// </summary>
        public CommandControl DiscardChangesCommand
        {
            get
            {
                return _discardChangesCommand ?? (_discardChangesCommand = InitializeDiscardChangesCommand());
            }
        }
        private CommandControl InitializeDiscardChangesCommand()
        {
            var command = new CommandControl { CommandReceiver = new CommandReceiverDelegate(DiscardChanges) };
            // Discard depends only on IsDirty, so it can run even when the edits are not savable.
            command.EnableConditions.AddCondition(new ConditionDelegate(() => IsDirty));
            return command;
        }
        private void DiscardChanges(object obj)
        {
            // Nothing is saved or rebuilt here. Reverting is left entirely to the callback.
            _currentTabService.IndexOfCurrentTab = 2;
            _discardChanges?.Invoke();
        }

        #endregion
        #region events

        private void SubscribeToEvents()
        {
            // Without this handler the command enable states would not be re-evaluated when
            // IsDirty or IsSavable changes.
            PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == PropertyHelper.GetPropertyName<ITTimingsTabVM>(o => o.IsSavable) ||
                        e.PropertyName == PropertyHelper.GetPropertyName<ITTimingsTabVM>(o => o.IsDirty))
                    {
                        ApplyChangesCommand.EnableConditions.RaiseConditionsChanged();
                        DiscardChangesCommand.EnableConditions.RaiseConditionsChanged();
                    }
                };
        }

        private void InitializeDirtyableCollection()
        {
            // Both children are registered with the base class through Add.
            Add(EditableEstablishedTimingsVM);
            Add(EditableStandardTimingsVM);
        }

        #endregion //events
    }
}
