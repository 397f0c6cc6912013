/*
 * Adapts an IReleasedFeature to the processor interface, so the release check can be passed around
 * like any other processor; each query goes to IsReleased.
 */
using System;
using Lanterex.ExtensibleFeatureFlags.Interfaces;

namespace Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors
{
    internal class ReleaseFeatureProcessor : FeatureProcessorBase
    {
        private readonly IReleasedFeature _releasedFeature;
        public ReleaseFeatureProcessor(IReleasedFeature releasedFeature)
        {
            _releasedFeature = releasedFeature;
        }
        protected override bool GetIsEnabled(Enum featureId) => _releasedFeature.IsReleased(featureId);
    }
}
