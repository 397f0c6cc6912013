// Stand-in for System.Windows.Interactivity (the Blend SDK behaviours assembly): a behaviour is
// attached to one element, which it reaches as AssociatedObject between OnAttached and OnDetaching.
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Unlike the Blend SDK's Behavior, this stub's Attach and Detach change the element without
    /// the Freezable WritePreamble and WritePostscript calls and raise no AssociatedObjectChanged
    /// event.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        private readonly Type _associatedType;

        internal Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObjectInternal { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObjectInternal)
                return;
            if (AssociatedObjectInternal != null)
                throw new InvalidOperationException("A behavior is attached to one element at a time.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(string.Format("{0} attaches to {1} only.", GetType().Name, _associatedType.Name));
            AssociatedObjectInternal = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObjectInternal = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected T AssociatedObject
        {
            get { return (T)AssociatedObjectInternal; }
        }
    }
}
