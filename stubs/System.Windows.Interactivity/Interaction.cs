// Stand-in for System.Windows.Interactivity: the attached Interaction.Behaviors collection, which
// attaches each behaviour added to it to the element that holds the collection, and detaches it
// when it is removed.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject _owner;
        private readonly List<Behavior> _attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var removed in _attached.Except(this).ToList())
            {
                removed.Detach();
                _attached.Remove(removed);
            }

            foreach (var added in this.Except(_attached).ToList())
            {
                added.Attach(_owner);
                _attached.Add(added);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            // A copy here keeps the owner and attaches its behaviours at once; in
            // System.Windows.Interactivity a collection attaches its items only after it is itself
            // attached to an element.
            return new BehaviorCollection(_owner);
        }
    }
}
