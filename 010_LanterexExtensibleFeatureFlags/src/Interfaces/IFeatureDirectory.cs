/*
 * Public surface of the directory: register a processor type for a feature, remove that
 * registration, and look up the feature's service.
 */
using System;

namespace Lanterex.ExtensibleFeatureFlags.Interfaces
{
    public interface IFeatureDirectory<TEnum> where TEnum : Enum
    {
        IFeatureService this[Enum featureId] { get; }
        void RegisterFeature<T>(TEnum featureId, object[] featureProcessorArguments = null) where T : IFeatureProcessor;
        void RemoveFeatureRegistration(TEnum featureId);
    }
}
