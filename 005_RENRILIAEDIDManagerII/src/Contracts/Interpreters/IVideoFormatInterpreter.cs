/*
 * Internal disposable converter from an eSummaryVideoFormat value into the EDIDVideoFormat enum.
 */
using RENRILIA.EDIDManager.II.Enums;
using Lanterex.EDIDLib;
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Interpreters
{
    internal interface IVideoFormatInterpreter : IDisposable
    {
        EDIDVideoFormat InterpretVideoFormat(eSummaryVideoFormat videoFormat);
    }
}
