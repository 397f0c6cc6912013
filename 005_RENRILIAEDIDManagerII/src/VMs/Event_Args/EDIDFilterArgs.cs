/*
 * Carries one change to a set of EDID view models: which kind of change happened and which items
 * it touched. Dispose only drops the reference to the collection and leaves the items alone.
 */
using RENRILIA.EDIDManager.II.Contracts;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.VMs.Event_Args
{
    public class EDIDFilterArgs : IDisposable
    {
        #region [ Constructors ]

        public EDIDFilterArgs(eChangeType type, IEnumerable<IEDIDVM> changedCollection)
        {
            Type = type;
            ChangedCollection = changedCollection;
        }

        #endregion

        #region [ Properties ]

        public eChangeType Type { get; private set; }
        public IEnumerable<IEDIDVM> ChangedCollection { get; private set; }

        #endregion

        #region [ Dispose ]

        public void Dispose()
        {
            // After this, ChangedCollection reads null, so handlers must not use it once the args
            // are disposed.
            ChangedCollection = null;
        }

        #endregion

        #region [ Types ]

        public enum eChangeType
        {
            create, added, removed, re_evaluate
        }

        #endregion
    }
}
