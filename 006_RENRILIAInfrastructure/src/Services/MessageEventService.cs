using System;
using System.Collections.Generic;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>The program's message events, one instance per event type.</summary>
    public interface IMessageEventService
    {
        TEvent GetMessageEvent<TEvent>() where TEvent : new();
    }

    public class MessageEventService : IMessageEventService
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetMessageEvent<TEvent>() where TEvent : new()
        {
            lock (_events)
            {
                object messageEvent;
                if (!_events.TryGetValue(typeof(TEvent), out messageEvent))
                {
                    messageEvent = new TEvent();
                    _events[typeof(TEvent)] = messageEvent;
                }
                return (TEvent)messageEvent;
            }
        }
    }

    /// <summary>Puts the module's view model into the shell window.</summary>
    public interface IShellStateService
    {
        void ChangeShellVM(RENRILIA.Infrastructure.Interfaces.IEAFShellState shellState);
    }

    /// <summary>Handles an exception that the program cannot deal with where it occurs: it is logged.</summary>
    public static class ExceptionHandlerService
    {
        public static void HandleException(Exception ex)
        {
            Logging.LoggerService.Instance.WriteError(ex, Logging.Category.Exception);
        }
    }
}
