/*
 * Disposable screen whose Allow decides whether an EDID passes.
 */
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Validation
{
    public interface IEDIDScreener : IDisposable
    {
        bool Allow(IEDIDVM edid);
    }
}
