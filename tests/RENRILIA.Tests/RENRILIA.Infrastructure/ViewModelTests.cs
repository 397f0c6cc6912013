/*
 * Checks view-model building blocks: dirty tracking in DirtyableObserverVM across item edits and
 * collection changes, CommandControl gated by conditions, parameter wrappers that may rewrite a
 * requested value and report device-side changes, and weak event handlers that can be detached
 * through the original handler.
 */
using System;
using System.Collections.Generic;
using Lanterex.CDA.Parameter;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Helpers;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using Xunit;

namespace RENRILIA.Tests.RENRILIA.Infrastructure
{
    public class ViewModelTests
    {
        [Fact]
        public void DirtyTrackingFollowsEditsOfTheCollectionAndItsItems()
        {
            var observer = new DirtyableObserverVM<object>();
            // Only the child marked IsDirtyable can make the observer dirty through an edit; the
            // plain 7 matters only when the collection changes.
            var child = new ParameterVM<int>(5) { IsDirtyable = true };
            observer.Add(child);
            observer.Add(7);
            Assert.False(observer.IsDirty);

            var raised = new List<string>();
            observer.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // Editing the child makes both the child and the observer dirty and raises
            // PropertyChanged for IsDirty on the observer. Save then clears both.
            child.Value = 6;
            Assert.True(child.IsDirty);
            Assert.True(observer.IsDirty);
            Assert.Contains("IsDirty", raised);

            observer.Save();
            Assert.False(child.IsDirty);
            Assert.False(observer.IsDirty);

            // Removing 7 and adding it back returns to clean, so dirtiness is judged against the
            // saved contents rather than by counting edits. Moving index 1 up changes the order,
            // which makes the observer dirty again.
            observer.DirtyRemove(7);
            Assert.True(observer.IsDirty);
            observer.DirtyAdd(7);
            Assert.False(observer.IsDirty);
            observer.DirtyMoveUpIdx(1);
            Assert.True(observer.IsDirty);
            observer.Save();
            observer.MarkDirty();
            Assert.True(observer.IsDirty);
        }

        [Fact]
        public void CommandRunsOnlyWhileAllConditionsAreMet()
        {
            bool allowed = false;
            int runs = 0, changes = 0;
            var condition = new ConditionDelegate(() => allowed);
            var command = new CommandControl { CommandReceiver = new CommandReceiverDelegate(p => runs++) };
            command.EnableConditions.AddCondition(condition);
            command.CanExecuteChanged += (s, e) => changes++;

            // While the condition is false, Execute runs nothing.
            command.Execute(null);
            Assert.False(command.CanExecute(null));
            Assert.Equal(0, runs);

            // Changing allowed alone announces nothing. RaiseConditionChanged makes the command
            // raise CanExecuteChanged exactly once, after which it runs.
            allowed = true;
            condition.RaiseConditionChanged();
            Assert.Equal(1, changes);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void ParameterChangeRequestsMayAlterTheValueAndDeviceChangesAreTold()
        {
            var wrapped = 0;
            var parameter = new ParameterWrapperVM<int>(v => wrapped = v, () => wrapped);
            // The handler rounds the request down to a multiple of 8: 1927 / 8 is 240 in integer
            // division, and 240 * 8 = 1920, which is what reaches the setter.
            parameter.OnValueChangeRequest += (s, e) => e.NewValue = e.NewValue / 8 * 8;
            parameter.Value = 1927;
            Assert.Equal(1920, wrapped);

            var device = new BooleanParameter(false);
            var viewModel = new BooleanParameterVM(device);
            ModelValueChangedArgs<bool> told = null;
            viewModel.OnModelValueChanged += (s, e) => told = e;
            // A change synced on the device parameter updates the view model and reports old false
            // and new true. After Dispose, no further change is reported.
            device.SyncValue(true);
            Assert.True(viewModel.Value);
            Assert.False(told.OldValue);
            Assert.True(told.NewValue);

            viewModel.Dispose();
            told = null;
            device.SyncValue(false);
            Assert.Null(told);
        }

        private sealed class Subscriber
        {
            public int Calls;

            public void Handle(object sender, EventArgs e) => Calls++;
        }

        /// <summary>
        /// An event on the test class, so a weak handler can be attached to it and detached again.
        /// </summary>
        private event EventHandler<EventArgs> _changed;

        [Fact]
        public void WeakHandlersRunAndCanBeRemovedByTheOriginalHandler()
        {
            var subscriber = new Subscriber();
            EventHandler<EventArgs> handler = subscriber.Handle;
            // MakeWeak is given a callback that removes a handler from _changed. Unregister finds
            // the wrapper made from the original handler, so subtracting it leaves the event null.
            _changed += handler.MakeWeak(eh => _changed -= eh);
            _changed?.Invoke(this, EventArgs.Empty);
            Assert.Equal(1, subscriber.Calls);

            _changed -= WeakEventHandler.Unregister(_changed, handler);
            Assert.Null(_changed);
        }
    }
}
