/*
 * Builds enable rules from single conditions, each a function evaluated on request, and a
 * collection that is met only when all its conditions are. The collection listens to each member's
 * change event and turns a change of any member, or of the list itself, into one
 * ConditionsChanged, which a command can watch to refresh its enabled state. Subscribing and
 * unsubscribing happen inside the list's insert, set, remove and clear overrides, so every edit
 * made through the list keeps the handlers matched to the current members.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace RENRILIA.Infrastructure.Conditions
{
    /// <summary>
    /// A condition worked out on request; RaiseConditionChanged tells whoever holds it to ask again.
    /// </summary>
    public class ConditionDelegate
    {
        private readonly Func<bool> _condition;

        public ConditionDelegate(Func<bool> condition, object description = null)
        {
            _condition = condition;
            Description = description;
        }

        public event EventHandler ConditionChanged;

        public object Description { get; private set; }

        /// <summary>
        /// A null function counts as met, so a condition built without one never blocks.
        /// </summary>
        public bool ConditionMet => _condition == null || _condition();

        public void RaiseConditionChanged()
        {
            ConditionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The conditions a command needs: met when all of them are met. A change of the list or of one of
    /// its conditions raises ConditionsChanged.
    /// </summary>
    public class ConditionCollection
    {
        public ConditionCollection()
        {
            Conditions = new ConditionList(this);
        }

        public event EventHandler ConditionsChanged;

        public ConditionList Conditions { get; private set; }

        /// <summary>
        /// An empty collection is met, because All over no items is true.
        /// </summary>
        public bool ConditionsMet => Conditions.All(c => c.ConditionMet);

        public void AddCondition(ConditionDelegate condition)
        {
            // Null and already-present conditions are ignored, so AddCondition never subscribes
            // the same condition twice; Contains compares by reference because ConditionDelegate
            // doesn't override Equals.
            if (condition == null || Conditions.Contains(condition)) { return; }
            Conditions.Add(condition);
        }

        public void Clear()
        {
            Conditions.Clear();
        }

        public void RaiseConditionsChanged()
        {
            ConditionsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards a member's change as a change of the whole collection.
        /// </summary>
        private void Condition_ConditionChanged(object sender, EventArgs e)
        {
            RaiseConditionsChanged();
        }

        public sealed class ConditionList : Collection<ConditionDelegate>
        {
            private readonly ConditionCollection _owner;

            internal ConditionList(ConditionCollection owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, ConditionDelegate item)
            {
                base.InsertItem(index, item);
                // The new member is subscribed after insertion, and the owner then reports the
                // change once.
                item.ConditionChanged += _owner.Condition_ConditionChanged;
                _owner.RaiseConditionsChanged();
            }

            protected override void SetItem(int index, ConditionDelegate item)
            {
                // The outgoing item's handler is removed before the replacement, so a replaced
                // condition no longer reaches the owner.
                this[index].ConditionChanged -= _owner.Condition_ConditionChanged;
                base.SetItem(index, item);
                item.ConditionChanged += _owner.Condition_ConditionChanged;
                _owner.RaiseConditionsChanged();
            }

            protected override void RemoveItem(int index)
            {
                this[index].ConditionChanged -= _owner.Condition_ConditionChanged;
                base.RemoveItem(index);
                _owner.RaiseConditionsChanged();
            }

            protected override void ClearItems()
            {
                // Each member is unsubscribed before the base clears, because afterwards the list
                // no longer holds them.
                foreach (var item in this)
                {
                    item.ConditionChanged -= _owner.Condition_ConditionChanged;
                }
                base.ClearItems();
                _owner.RaiseConditionsChanged();
            }
        }
    }
}
