/*
 * Fallback release source that reports every feature as not released.
 */
using System;
using Lanterex.ExtensibleFeatureFlags.Interfaces;
namespace Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors
{
    internal class DefaultReleasedFeature : IReleasedFeature
    {
        public bool IsReleased(Enum featureId) => false;
    }
}
