/*
 * Base processor whose public IsEnabled forwards to the derived GetIsEnabled, so subclasses
 * implement only that check.
 */
using System;
using Lanterex.ExtensibleFeatureFlags.Interfaces;
namespace Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors
{
    public abstract class FeatureProcessorBase : IFeatureProcessor
    {
        protected abstract bool GetIsEnabled(Enum featureId);

        public bool IsEnabled(Enum featureId) => GetIsEnabled(featureId);
    }
}
