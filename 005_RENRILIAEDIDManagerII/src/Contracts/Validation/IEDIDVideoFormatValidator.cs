/*
 * Exposes the condition delegate that reports video-format validity.
 */
using RENRILIA.Infrastructure.Conditions;

namespace RENRILIA.EDIDManager.II.Contracts.Validation
{
    public interface IEDIDVideoFormatValidator
    {
        ConditionDelegate VideoFormatValidity { get; }
    }
}
