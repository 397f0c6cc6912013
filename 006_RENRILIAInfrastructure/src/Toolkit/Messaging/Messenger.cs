/*
 * Matches a message to registrations by exact type equality with the type argument of Send, so
 * Send<object>(x) reaches only handlers registered for object, not those for x's own type.
 * Handlers run on the sending thread, in the order they were registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.Infrastructure.Toolkit.Messaging
{
    /// <summary>
    /// Sends messages by type to the recipients registered for it. Recipients are held weakly.
    /// </summary>
    public class Messenger
    {
        private readonly List<Registration> _registrations = new List<Registration>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
                _registrations.Add(new Registration(recipient, typeof(TMessage), action));
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Registration> registrations;
            lock (_registrations)
            {
                // Registrations whose recipient has been collected are removed only here, when a
                // message is sent.
                _registrations.RemoveAll(r => !r.Recipient.IsAlive);
                // The matching handlers are copied under the lock and called outside it, so a
                // handler that registers or sends does not change the list while it is being
                // walked.
                registrations = _registrations.Where(r => r.MessageType == typeof(TMessage)).ToList();
            }
            foreach (var registration in registrations)
            {
                ((Action<TMessage>)registration.Action)(message);
            }
        }

        private sealed class Registration
        {
            public Registration(object recipient, Type messageType, Delegate action)
            {
                Recipient = new WeakReference(recipient);
                MessageType = messageType;
                Action = action;
            }

            public WeakReference Recipient { get; private set; }

            public Type MessageType { get; private set; }

            public Delegate Action { get; private set; }
        }
    }
}
