using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RENRILIA.Infrastructure.Helpers
{
    /// <summary>Removes a weak handler from the event it was added to.</summary>
    public delegate void UnregisterCallback<TArgs>(EventHandler<TArgs> eventHandler);

    /// <summary>
    /// Weak event handlers: the event holds the handler's target only weakly, so a subscriber that is
    /// no longer used can be collected; the handler removes itself on the first event after that.
    /// </summary>
    public static class WeakEventHandler
    {
        public static EventHandler<TArgs> MakeWeak<TArgs>(this EventHandler<TArgs> handler, UnregisterCallback<TArgs> unregister)
        {
            if (handler == null) { return null; }
            // A static handler, several handlers, or a lambda's closure (held by nothing else) stay strong.
            if (handler.Target == null || handler.GetInvocationList().Length > 1
                || handler.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return handler;
            }
            return new WeakHandler<TArgs>(handler, unregister).Handler;
        }

        /// <summary>
        /// The handler in the event's invocation list that stands for the given handler (its weak
        /// wrapper), to remove with -=.
        /// </summary>
        public static EventHandler<TArgs> Unregister<TArgs>(this EventHandler<TArgs> sourceHandler, EventHandler<TArgs> value)
        {
            if (sourceHandler == null || value == null) { return value; }
            foreach (EventHandler<TArgs> handler in sourceHandler.GetInvocationList())
            {
                var weak = handler.Target as WeakHandler<TArgs>;
                if (weak != null && weak.Matches(value))
                {
                    return handler;
                }
            }
            return value;
        }

        private sealed class WeakHandler<TArgs>
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private UnregisterCallback<TArgs> _unregister;

            public WeakHandler(EventHandler<TArgs> handler, UnregisterCallback<TArgs> unregister)
            {
                _target = new WeakReference(handler.Target);
                _method = handler.Method;
                _unregister = unregister;
                Handler = Invoke;
            }

            public EventHandler<TArgs> Handler { get; private set; }

            public bool Matches(EventHandler<TArgs> handler)
            {
                return handler.Method == _method && ReferenceEquals(handler.Target, _target.Target);
            }

            private void Invoke(object sender, TArgs e)
            {
                var target = _target.Target;
                if (target != null)
                {
                    _method.Invoke(target, new object[] { sender, e });
                }
                else if (_unregister != null)
                {
                    _unregister(Handler);
                    _unregister = null;
                }
            }
        }
    }
}
