// Stand-in for the maker's Lanterex.Pro.Communication library: the status a session reports with an error.
using System;

namespace Lanterex.Pro.Communication.Contracts.Data
{
    public interface IStatusEventArgs
    {
        string Error { get; }
    }

    public class StatusEventArgs : EventArgs, IStatusEventArgs
    {
        public StatusEventArgs(string error)
        {
            Error = error;
        }

        public string Error { get; private set; }
    }
}
