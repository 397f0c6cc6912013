/*
 * Tells listeners whether a save operation has started or completed; the phase is set at
 * construction and cannot change.
 */
using System;

namespace RENRILIA.EDIDManager.II.VMs.Event_Args
{
    public class SaveOperationEventArgs
    {
        #region [ Constructors ]

        public SaveOperationEventArgs(ProgressType type)
        {
            Type = type;
        }

        #endregion

        #region [ Properties ]

        public ProgressType Type { get; private set; }

        #endregion

        #region [ Types ]

        public enum ProgressType { Started, Completed }

        #endregion
    }
}
