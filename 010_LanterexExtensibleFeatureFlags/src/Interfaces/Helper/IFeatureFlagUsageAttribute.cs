/*
 * Exposes the feature and the note carried by a usage attribute.
 */
using System;
namespace Lanterex.ExtensibleFeatureFlags.Interfaces.Helper
{
    public interface IFeatureFlagUsageAttribute
    {
        Enum Feature { get; }
        string Comments { get; }
    }
}
