/*
 * Checks that control-configuration view models keep the device model in step. Adding, moving,
 * removing and cancelling actions on a TriggerVM or ContactTallyVM must change the trigger's own
 * SelectedActions in the same order. The second test copies the example's Device JSON files into a
 * temporary folder and has a HostDevice read them. It then checks what the
 * ControlConfigPresenter's view model shows, and that an action added and moved on a contact
 * toggle lands in that order in the device's CEC list.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ControlConfigHost;
using Lanterex.CDA.Subsystem;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.Presenters;
using RENRILIA.Infrastructure.CDA.Composition.ControlConfig.ViewModels;
using Xunit;
using Action = Lanterex.CDA.Subsystem.Action;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    public class ControlConfigTests
    {
        /// <summary>
        /// Builds a CEC-category action whose ID and description are both the given id, so tests
        /// can identify it by either.
        /// </summary>
        private static Action MakeAction(int index, string id)
        {
            var action = new Action(index);
            action.ID.SyncValue(id);
            action.Description.SyncValue(id);
            action.SetCategory("CEC");
            return action;
        }

        /// <summary>
        /// Lists the device model's selected actions by ID, in the model's order.
        /// </summary>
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

            // Each action is chosen in turn as the selected available action and then added, so
            // the device order follows the order of insertion.
            foreach (var action in available.AvailableActions)
            {
                available.SelectedAvailableActionUI = action;
                vm.AddActionCommand.Execute(null);
            }
            Assert.Equal(new[] { "tv-on", "tv-off" }, DeviceOrder(trigger.SelectedActions));

            // Moving up is expected to act on tv-off, the action last added, and put it first in
            // both the device model and the view model.
            vm.MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "tv-off", "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Equal("tv-off", vm.ActionCollection.SelectedActions[0].ActionInAvailable.ID.Value);

            // Removing through the first action's own menu must drop tv-off from both lists.
            vm.ActionCollection.SelectedActions[0].ActionMenu.RemoveAction.Execute(null);
            Assert.Equal(new[] { "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Single(vm.ActionCollection.SelectedActions);

            // After UpdateSelectedActionsOnDevice, a further add followed by CancelSelectedActions
            // must leave only tv-on. The remaining entry must still refer to the very same
            // available ActionVM instance.
            vm.UpdateSelectedActionsOnDevice();
            vm.AddActionCommand.Execute(null);
            vm.CancelSelectedActions();
            Assert.Equal(new[] { "tv-on" }, DeviceOrder(trigger.SelectedActions));
            Assert.Same(available.AvailableActions[0], Assert.Single(vm.ActionCollection.SelectedActions).ActionInAvailable);
        }

        /// <summary>
        /// Lists a view-model collection by the descriptions it shows.
        /// </summary>
        private static string[] Shown(ConfiguredActionCollectionVM collection) =>
            collection.SelectedActions.Select(a => a.Description.Value).ToArray();

        [Fact]
        public void TheExampleDevicesCECListAndMapFillControlConfigOnceReadAndAnActionAddedOnAToggleMovesInTheModel()
        {
            // The example's Device/*.json, named as CECJsonParser looks for them: the folder + "\CEClist.json".
            var folder = Path.Combine(Path.GetTempPath(), "renrilia-host-" + Guid.NewGuid().ToString("N"), "Device");
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var name in new[] { "CEClist.json", "CECmap.json" })
                    File.Copy(Path.Combine(AppContext.BaseDirectory, "Device", name), folder + "\\" + name);
                var device = new HostDevice();
                // The view model is created before ReadCEC runs, so the triggers asserted below
                // must reach it from the read that follows.
                var vm = (ControlConfigVM)new ControlConfigPresenter(device.CECCommunication, device.CECPulledFromDevice, device.CECList, device).ViewModel;

                Assert.True(device.ReadCEC(folder));
                // Four triggers are expected, in this order: two contacts, then the two video
                // states.
                Assert.Equal(new[] { "Contact 1", "Contact 2", "Video Present", "Video Not Present" }, vm.Triggers.Select(t => t.Description.Value));
                var contact = (ContactTallyVM)vm.Triggers[0];
                Assert.Equal(new[] { "TV On" }, Shown(contact.ActionCollectionToggleOn));
                Assert.Equal(new[] { "TV Standby" }, Shown(contact.ActionCollectionToggleOff));
                Assert.Equal(new[] { "TV to input 2" }, Shown(vm.Triggers[1].ActionCollection));
                Assert.Equal(new[] { "TV On", "Wait" }, Shown(vm.Triggers[2].ActionCollection));

                // volume-mute is added to contact 1's toggle-on list and moved up. It must then
                // come first both in the view and in ct1's SelectedActionsOn in the device's CEC
                // list.
                var cec = vm.AvailableActions.Single(c => c.Category == "CEC");
                cec.SelectedAvailableActionUI = cec.AvailableActions.Single(a => a.ID.Value == "volume-mute");
                contact.AddActionOnCommand.Execute(null);
                contact.MoveUpOnCommand.Execute(null);
                Assert.Equal(new[] { "Volume Mute", "TV On" }, Shown(contact.ActionCollectionToggleOn));
                Assert.Equal(new[] { "volume-mute", "tv-on" },
                    ((ContactTally)device.CECList.Triggers["ct1"]).SelectedActionsOn.SelectedActions.Select(a => a.ID.Value));
            }
            finally
            {
                // Deletes the GUID-named parent of Device, which removes both copied files.
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }
    }
}
