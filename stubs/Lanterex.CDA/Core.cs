// Stand-in for the maker's Lanterex.CDA device data model: a command sent to the device and its result.
using System;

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

    /// <summary>A device command; the stand-in runs the given work at once and reports its result.</summary>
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
            Completed?.Invoke(new CommandParameterEventArgs(_work()));
        }
    }
}
