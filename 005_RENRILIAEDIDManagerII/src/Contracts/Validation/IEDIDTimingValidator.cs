/*
 * Exposes the condition delegate that reports timing validity.
 */
using RENRILIA.Infrastructure.Conditions;

namespace RENRILIA.EDIDManager.II.Contracts.Validation
{
    public interface IEDIDTimingValidator
    {
        ConditionDelegate TimingValidity { get; }
    }
}
