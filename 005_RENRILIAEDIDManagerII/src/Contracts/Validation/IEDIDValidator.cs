/*
 * Combines the timing and video-format validity conditions with Validate overloads for EDID files
 * and table nodes, each returning an EDIDValidationResult.
 */
using RENRILIA.EDIDManager.II.Validation;
using System;

namespace RENRILIA.EDIDManager.II.Contracts.Validation
{
    public interface IEDIDValidator : IEDIDTimingValidator, IEDIDVideoFormatValidator, IDisposable
    {
        EDIDValidationResult Validate(IEDIDFileVM edid);

        EDIDValidationResult Validate(IEDIDTableNodeVM node);
    }
}
