/*
 * Decides whether a given feature is enabled; the directory pairs one with each feature.
 */
using System;

namespace Lanterex.ExtensibleFeatureFlags.Interfaces
{
    public interface IFeatureProcessor
    {
        bool IsEnabled(Enum featureId);
    }
}
