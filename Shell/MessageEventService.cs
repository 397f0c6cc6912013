using System;
using System.Collections.Generic;
using RENRILIA.Infrastructure.Services;

namespace RENRILIA.EDIDEditor.Shell
{
    /// <summary>
    /// The shell's message events: one shared event object per event type, created when first asked for,
    /// so that a publisher and its subscribers meet on the same object.
    /// </summary>
    internal class MessageEventService : IMessageEventService
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        TEvent IMessageEventService.GetMessageEvent<TEvent>()
        {
            lock (_events)
            {
                object messageEvent;
                if (!_events.TryGetValue(typeof(TEvent), out messageEvent))
                {
                    messageEvent = Activator.CreateInstance<TEvent>();
                    _events.Add(typeof(TEvent), messageEvent);
                }
                return (TEvent)messageEvent;
            }
        }
    }
}
