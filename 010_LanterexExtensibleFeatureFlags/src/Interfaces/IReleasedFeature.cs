/*
 * Tells whether a feature is released; a released feature is enabled regardless of its own
 * processor.
 */
using System;

namespace Lanterex.ExtensibleFeatureFlags.Interfaces
{
    public interface IReleasedFeature
    {
        bool IsReleased(Enum featureId);
    }
}
