/*
 * Keeps the view models of the actions a device model's ConfiguredActionCollection holds, along
 * with the one selected. AddSelectedAction wires each action's menu: move up, move down and remove
 * first select that action and then raise this collection's events for a listener to act on, while
 * edit calls the action's own Edit. CECMapUpdated rebuilds the whole list from the model.
 * UpdateSelectedActionsOnDevice and CancelSelectedActions first commit or roll back the model,
 * then either save each view model or rebuild the list. The collection disposes the view models it
 * drops or rebuilds, and all of them on cleanup.
 */
namespace RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.ViewModels;
    using Lanterex.CDA.Subsystem;

    /// <summary>
    /// The actions a trigger runs, in order, with the one selected in the list. The context menu of each
    /// action asks this collection to move, edit or remove it.
    /// </summary>
    public class ConfiguredActionCollectionVM : ViewModelBase
    {
        private ConfiguredActionVM _selectedActionUI;

        public ConfiguredActionCollectionVM(ConfiguredActionCollection actionCollection)
        {
            DeviceActionCollection = actionCollection;
            // Stays empty until CECMapUpdated or AddSelectedAction fills it.
            SelectedActions = new ObservableCollection<ConfiguredActionVM>();
        }

        /// <summary>
        /// These events carry no action; handlers read SelectedActionUI, which RaiseForAction sets
        /// just before raising them.
        /// </summary>
        public event EventHandler MoveRowUpAction;

        public event EventHandler MoveRowDownAction;

        public event EventHandler RemoveSelectionAction;

        public ConfiguredActionCollection DeviceActionCollection { get; private set; }

        public ObservableCollection<ConfiguredActionVM> SelectedActions { get; private set; }

        public ConfiguredActionVM SelectedActionUI
        {
            get { return _selectedActionUI; }
            set
            {
                if (_selectedActionUI != value)
                {
                    _selectedActionUI = value;
                    RaisePropertyChanged(() => SelectedActionUI);
                }
            }
        }

        public void AddSelectedAction(ConfiguredActionVM action)
        {
            // Each lambda captures its own action, so a menu always reports the row it belongs to.
            action.ActionMenu.MoveRowUpAction.CommandReceiver = new CommandReceiverDelegate(p => RaiseForAction(action, MoveRowUpAction));
            action.ActionMenu.MoveRowDownAction.CommandReceiver = new CommandReceiverDelegate(p => RaiseForAction(action, MoveRowDownAction));
            action.ActionMenu.RemoveAction.CommandReceiver = new CommandReceiverDelegate(p => RaiseForAction(action, RemoveSelectionAction));
            action.ActionMenu.EditAction.CommandReceiver = new CommandReceiverDelegate(p => action.Edit());
            SelectedActions.Add(action);
            // The action just added becomes the selection.
            SelectedActionUI = action;
        }

        public void RemoveSelectedAction(ConfiguredActionVM action)
        {
            SelectedActions.Remove(action);
            if (SelectedActionUI == action)
            {
                // If the removed action was selected, the first one left is selected instead, or
                // null when the list is empty.
                SelectedActionUI = SelectedActions.FirstOrDefault();
            }
            action.Dispose();
        }

        /// <summary>Shows the actions the device model holds, joined to the available actions they were made from.</summary>
        public void CECMapUpdated(ObservableCollection<ActionCollectionVM> availableActions)
        {
            // The old view models are disposed before the list is cleared.
            foreach (var action in SelectedActions.ToList())
            {
                action.Dispose();
            }
            SelectedActions.Clear();
            SelectedActionUI = null;
            foreach (var deviceAction in DeviceActionCollection.SelectedActions)
            {
                var action = new ConfiguredActionVM(deviceAction);
                // Matched by the DeviceAction it was made from; with null availableActions or no
                // match, ActionInAvailable is null.
                action.ActionInAvailable = availableActions?.SelectMany(c => c.AvailableActions)
                    .FirstOrDefault(a => a.DeviceAction == deviceAction.ActionInAvailable);
                action.SaveProperties();
                AddSelectedAction(action);
            }
            // AddSelectedAction selects each action in turn, which would leave the last one
            // selected, so the selection is moved back to the first.
            SelectedActionUI = SelectedActions.FirstOrDefault();
        }

        /// <summary>The device took the actions: they become the ones on the device.</summary>
        public void UpdateSelectedActionsOnDevice(ObservableCollection<ActionCollectionVM> availableActions)
        {
            // The model is updated first, then each view model saves its properties.
            DeviceActionCollection.UpdateSelectedActionsOnDevice();
            foreach (var action in SelectedActions)
            {
                action.SaveProperties();
            }
        }

        /// <summary>Drops the changes: the actions on the device are shown again.</summary>
        public void CancelSelectedActions(ObservableCollection<ActionCollectionVM> availableActions)
        {
            DeviceActionCollection.CancelSelectedActions();
            // The rebuild disposes the current view models and makes new ones from the model that
            // was rolled back.
            CECMapUpdated(availableActions);
        }

        private void RaiseForAction(ConfiguredActionVM action, EventHandler handler)
        {
            // Selecting first lets the handlers find this action in SelectedActionUI.
            SelectedActionUI = action;
            handler?.Invoke(this, EventArgs.Empty);
        }

        protected override void CleanUp()
        {
            foreach (var action in SelectedActions)
            {
                action.Dispose();
            }
            SelectedActions.Clear();
            base.CleanUp();
        }
    }
}
