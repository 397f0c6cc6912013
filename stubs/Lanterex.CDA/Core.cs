// Stand-in for the maker's Lanterex.CDA device data model: a command sent to the device and its result.
using System;
using System.Threading;

namespace Lanterex.CDA.Core
{
    public class CommandParameterEventArgs : EventArgs
    {
        public CommandParameterEventArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }

    public delegate void CommandCompletedHandler(CommandParameterEventArgs e);

    /// <summary>
    /// A device command: it runs the given work and reports its result afterwards, as a device answers
    /// later, on the caller's synchronization context where it has one.
    /// </summary>
    public class DeviceCommand
    {
        private readonly Func<bool> _work;

        public DeviceCommand(Func<bool> work)
        {
            _work = work;
        }

        public event CommandCompletedHandler Completed;

        public void Execute()
        {
            var context = SynchronizationContext.Current;
            SendOrPostCallback complete = state => Completed?.Invoke(new CommandParameterEventArgs(_work()));
            if (context != null)
            {
                context.Post(complete, null);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(state => complete(state));
            }
        }
    }
}
