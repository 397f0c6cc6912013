/*
 * Adds a settable Header string to the general EDID flags.
 */
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Flags
{
    public interface IEDIDInputFlags : IEDIDFlags, IDisposable
    {
        string Header { get; set; }
    }
}
