using RENRILIA.EDIDManager.II.Contracts;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Services
{
    public class EDIDLibraryActivityEventArgs : EventArgs
    {
        public enum ChangeType
        {
            Single,
            Multiple
        };

        public enum Status
        {
            Uninitialized,
            InitStarted,
            InitCompleted,
            ChangedAdd,
            ChangedRemove,
            Stable,
            InProgress,
            MissingLibrary
        };

        /// <summary>
        /// What changed
        /// </summary>
        public ChangeType Change { get; private set; }

        /// <summary>
        /// Current Library Status
        /// </summary>
        public Status State { get; private set; }

        /// <summary>
        /// Changed EDIDFileVMs for event
        /// Null if only state has changed
        /// </summary>
        public List<IEDIDFileVM> ChangedEDIDCollection { get; private set; }

        /// <summary>
        /// Exception that was thrown, if any
        /// Null if no exception was thrown
        /// </summary>
        public Exception Error { get; private set; }

        public EDIDLibraryActivityEventArgs(Exception error, Status state, ChangeType change, List<IEDIDFileVM> changedEDIDCollection = null)
        {
            Error = error;
            State = state;
            Change = change;
            ChangedEDIDCollection = changedEDIDCollection;
        }
    }
}
