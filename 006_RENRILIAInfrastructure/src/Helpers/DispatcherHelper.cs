using System;
using System.Linq;
using System.Runtime.CompilerServices;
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
            // Where WPF isn't loaded no application runs (as in the tests): the work runs at once.
            if (!IsWpfLoaded() || !QueueOnDispatcher(action, wait))
            {
                action();
            }
        }

        private static bool IsWpfLoaded()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework");
        }

        /// <summary>Hands the work to the application's dispatcher; false where there is none or the caller is on its thread.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool QueueOnDispatcher(Action action, bool wait)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                return false;
            }
            if (wait)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
            return true;
        }

        public static void CheckInvokeOnUI(Action action)
        {
            CheckBeginInvokeOnUI(action, true);
        }
    }
}
