using System;
using System.Collections.Generic;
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

        public bool ConditionMet => _condition == null || _condition();

        public void RaiseConditionChanged()
        {
            ConditionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The conditions a command needs: met when all of them are met.
    /// </summary>
    public class ConditionCollection
    {
        private readonly List<ConditionDelegate> _conditions = new List<ConditionDelegate>();

        public event EventHandler ConditionsChanged;

        public IEnumerable<ConditionDelegate> Conditions => _conditions;

        public bool ConditionsMet => _conditions.All(c => c.ConditionMet);

        public void AddCondition(ConditionDelegate condition)
        {
            if (condition == null || _conditions.Contains(condition)) { return; }
            _conditions.Add(condition);
            condition.ConditionChanged += Condition_ConditionChanged;
            RaiseConditionsChanged();
        }

        public void RemoveCondition(ConditionDelegate condition)
        {
            if (_conditions.Remove(condition))
            {
                condition.ConditionChanged -= Condition_ConditionChanged;
                RaiseConditionsChanged();
            }
        }

        public void Clear()
        {
            foreach (var condition in _conditions)
            {
                condition.ConditionChanged -= Condition_ConditionChanged;
            }
            _conditions.Clear();
        }

        public void RaiseConditionsChanged()
        {
            ConditionsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Condition_ConditionChanged(object sender, EventArgs e)
        {
            RaiseConditionsChanged();
        }
    }
}
