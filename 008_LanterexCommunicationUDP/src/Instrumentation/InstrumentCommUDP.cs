/*
 * Writes the discovery's diagnostic events to the Lanterex-Communication-UDP event source through
 * the one shared Log instance. The events are broadcast start and stop per service, filtered part
 * numbers at verbose level, and exceptions as text. InstrumentationHelper chooses the critical or
 * the warning event for an exception.
 */
using System;
using System.Diagnostics.Tracing;

namespace Lanterex.Communication.UDP.Instrumentation
{
    /// <summary>
    /// The event source of the UDP discovery: broadcasts started and stopped, filtered devices, exceptions.
    /// </summary>
    [EventSource(Name = "Lanterex-Communication-UDP")]
    internal sealed class InstrumentCommUDP : EventSource
    {
        public static readonly InstrumentCommUDP Log = new InstrumentCommUDP();

        /// <summary>
        /// EventSource ties each method to its event by the id, so the number in each Event
        /// attribute must match the id passed to WriteEvent.
        /// </summary>
        [Event(1, Level = EventLevel.Informational)]
        public void BroadcastStart(string service) { WriteEvent(1, service); }

        [Event(2, Level = EventLevel.Informational)]
        public void BroadcastStop(string service) { WriteEvent(2, service); }

        [Event(3, Level = EventLevel.Verbose)]
        public void FilteredDevice(string partNumber) { WriteEvent(3, partNumber); }

        [Event(4, Level = EventLevel.Critical)]
        public void CriticalException(string exception) { WriteEvent(4, exception); }

        [Event(5, Level = EventLevel.Warning)]
        public void Exception(string exception) { WriteEvent(5, exception); }
    }

    internal static class InstrumentationHelper
    {
        public static void LogException(bool isCritical, Exception exception)
        {
            // The logged text is the exception's ToString, which includes its type, message and
            // stack trace.
            if (isCritical)
                InstrumentCommUDP.Log.CriticalException(exception.ToString());
            else
                InstrumentCommUDP.Log.Exception(exception.ToString());
        }
    }
}
