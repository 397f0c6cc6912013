using System;
using System.Windows;

namespace RENRILIA.Infrastructure.Helpers
{
    /// <summary>
    /// Runs work on the UI thread: at once where the caller is on it (or no application runs), otherwise
    /// queued to the application's dispatcher.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>Queues the work on the UI thread; runs it at once when already there.</summary>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            CheckBeginInvokeOnUI(action, false);
        }

        /// <summary>As CheckBeginInvokeOnUI(action); with wait the caller waits for the work to be done.</summary>
        public static void CheckBeginInvokeOnUI(Action action, bool wait)
        {
            if (action == null) { return; }
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else if (wait)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }

        public static void CheckInvokeOnUI(Action action)
        {
            CheckBeginInvokeOnUI(action, true);
        }
    }
}
