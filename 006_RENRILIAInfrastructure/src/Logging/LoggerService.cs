/*
 * Sends logged exceptions to the System.Diagnostics trace listeners, tagged with a category and a
 * priority or with a debug level; a shared instance is kept in Instance.
 */
using System;
using System.Diagnostics;

namespace RENRILIA.Infrastructure.Logging
{
    public enum Category
    {
        Execution,
        Information,
        Warning,
        Exception
    }

    public interface ILoggerService
    {
        void WriteError(Exception exception, Category category = Category.Exception, int priority = 0);

        void WriteDebug(Exception ex, int level);
    }

    /// <summary>Writes what the program logs to the trace listeners.</summary>
    public class LoggerService : ILoggerService
    {
        public static LoggerService Instance { get; } = new LoggerService();

        public void WriteError(Exception exception, Category category = Category.Exception, int priority = 0)
        {
            // The exception is formatted with its ToString, so the text carries its type, message
            // and stack trace; e.g. a Warning with priority 2 starts with "[Warning, priority 2]".
            Trace.TraceError("[{0}, priority {1}] {2}", category, priority, exception);
        }

        public void WriteDebug(Exception ex, int level)
        {
            // Unlike WriteError, this writes an ordinary trace line rather than an error entry.
            Trace.WriteLine(string.Format("[Debug {0}] {1}", level, ex));
        }
    }
}
