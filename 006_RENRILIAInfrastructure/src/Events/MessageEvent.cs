using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RENRILIA.Infrastructure.Events
{
    /// <summary>A message that parts of the program publish and others subscribe to.</summary>
    public class MessageEvent<T>
    {
        private readonly List<Action<T>> _subscribers = new List<Action<T>>();

        public void Subscribe(Action<T> action)
        {
            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Publish(T payload)
        {
            Action<T>[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers)
            {
                subscriber(payload);
            }
        }
    }

    /// <summary>Published when a USB device is plugged in or out.</summary>
    public class USBDeviceChangedEvent : MessageEvent<object>
    {
    }

    /// <summary>Sent when the application is about to close; setting Cancel keeps it open.</summary>
    public class ApplicationClosingEventArgs : CancelEventArgs
    {
    }
}
