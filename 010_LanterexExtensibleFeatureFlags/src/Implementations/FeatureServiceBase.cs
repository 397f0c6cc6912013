/*
 * Holds the feature id and the release processor for a service; IsReleased asks that processor
 * about this service's own feature.
 */
using System;
using Lanterex.ExtensibleFeatureFlags.Interfaces;
namespace Lanterex.ExtensibleFeatureFlags.Implementations
{
    public abstract class FeatureServiceBase
    {
        protected Enum FeatureId { get; }

        private readonly IFeatureProcessor _releaseFeatureProcessor;
        protected FeatureServiceBase(IFeatureProcessor releaseFeatureProcessor, Enum featureId)
        {
            _releaseFeatureProcessor = releaseFeatureProcessor;
            FeatureId = featureId;
        }

        protected bool IsReleased() => _releaseFeatureProcessor.IsEnabled(FeatureId);
    }
}
