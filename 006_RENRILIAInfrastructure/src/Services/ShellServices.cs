using System;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>The program's message events, one instance per event type.</summary>
    public interface IMessageEventService
    {
        TEvent GetMessageEvent<TEvent>() where TEvent : new();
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
