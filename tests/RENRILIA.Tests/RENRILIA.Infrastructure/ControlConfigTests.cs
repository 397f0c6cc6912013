using System.Collections.ObjectModel;
using System.Linq;
using Lanterex.CDA.Subsystem;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using Xunit;
using Action = Lanterex.CDA.Subsystem.Action;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    public class ControlConfigTests
    {
        private static Action MakeAction(int index, string id)
        {
            var action = new Action(index);
            action.ID.SyncValue(id);
            action.Description.SyncValue(id);
            action.SetCategory("CEC");
            return action;
        }

        private static string[] DeviceOrder(ConfiguredActionCollection collection) =>
            collection.SelectedActions.Select(a => a.ActionInAvailable.ID.Value).ToArray();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ActionsOfATriggerAreAddedMovedRemovedAndCancelledInTheDeviceModelToo(bool contactTally)
        {
            var available = new ActionCollectionVM("CEC");
            available.AvailableActions.Add(new ActionVM(MakeAction(1, "tv-on")));
            available.AvailableActions.Add(new ActionVM(MakeAction(2, "tv-off")));
            ITrigger trigger = contactTally ? new ContactTally(1) : new Trigger(1);
            TriggerVM vm = contactTally ? new ContactTallyVM((ContactTally)trigger) : new TriggerVM(trigger);
            vm.AvailableActions = new ObservableCollection<ActionCollectionVM> { available };
            vm.AddActionTabs();

            foreach (var action in available.AvailableActions)
            {
                available.SelectedAvailableActionUI = action;
                vm.AddActionCommand.Execute(null);
            }
            Assert.Equal(new[] { "tv-on", "tv-off" }, DeviceOrder(trigger.SelectedActions));

            vm.MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "tv-off", "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Equal("tv-off", vm.ActionCollection.SelectedActions[0].ActionInAvailable.ID.Value);

            vm.ActionCollection.SelectedActions[0].ActionMenu.RemoveAction.Execute(null);
            Assert.Equal(new[] { "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Single(vm.ActionCollection.SelectedActions);

            vm.UpdateSelectedActionsOnDevice();
            vm.AddActionCommand.Execute(null);
            vm.CancelSelectedActions();
            Assert.Equal(new[] { "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Same(available.AvailableActions[0], Assert.Single(vm.ActionCollection.SelectedActions).ActionInAvailable);
        }
    }
}
