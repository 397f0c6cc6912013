using System;
using RENRILIA.EDIDManager.II.Contracts;

namespace RENRILIA.EDIDManager.II.Services
{
    /// <summary>
    /// Search info expecting event args
    /// </summary>
    public class EDIDSearchUpdateEventArgs : EventArgs
    {
        public enum SearchType
        {
            EDID,
            Timings
        };

        /// <summary>
        /// Searching type requested
        /// </summary>
        public SearchType Type { get; private set; }

        /// <summary>
        /// Passed EDID
        /// </summary>
        public IEDIDVM EDID { get; private set; }

        public EDIDSearchUpdateEventArgs(IEDIDVM edid, SearchType type)
        {
            EDID = edid;
            Type = type;
        }
    }
}
