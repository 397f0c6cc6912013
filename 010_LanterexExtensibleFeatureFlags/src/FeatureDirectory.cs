/*
 * Keeps a registry that maps each enum feature to a processor type and optional constructor
 * arguments, and hands out one feature service per feature. RegisterFeature records the mapping
 * and reserves a null slot in the service cache. The indexer later fills that slot: it builds the
 * processor through the object factory and wraps it in a FeatureService, together with the shared
 * release processor. All three public operations run under the one lock made in the constructor,
 * so they never interleave.
 */
using Lanterex.ExtensibleFeatureFlags.Implementations;
using Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors;
using Lanterex.ExtensibleFeatureFlags.Interfaces;
using Lanterex.ExtensibleFeatureFlags.Interfaces.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanterex.ExtensibleFeatureFlags.Implementations.Helper;

namespace Lanterex.ExtensibleFeatureFlags
{
    public class FeatureDirectory<TEnum> : IFeatureDirectory<TEnum> where TEnum : Enum
    {
        /// <summary>
        /// Service cache. A key with a null value means the feature is registered but its service
        /// is not built yet, which is how the indexer tells unknown features from unbuilt ones.
        /// </summary>
        private readonly Dictionary<Enum, IFeatureService> _knownFeatures = new Dictionary<Enum, IFeatureService>();
        /// <summary>
        /// Processor type and constructor arguments for each feature; null arguments mean the
        /// processor is shared per type.
        /// </summary>
        private readonly Dictionary<Enum, KeyValuePair<Type, object[]>> _featureToProcessorMap 
            = new Dictionary<Enum, KeyValuePair<Type, object[]>>();
        /// <summary>
        /// Processors built without arguments, one per type, shared by every feature mapped to that
        /// type.
        /// </summary>
        private readonly Dictionary<Type, IFeatureProcessor> _knownProcessors 
            = new Dictionary<Type, IFeatureProcessor>();
        private readonly IFeatureProcessor _releasedFeatureProcessor;
        private readonly ISyncLockWrapper _syncLockWrapper;
        internal IObjectFactory ObjectFactory { get; }
        public void RegisterFeature<T>(TEnum featureId, object[] featureProcessorArguments = null) where T : IFeatureProcessor =>
            _syncLockWrapper.Lock(
                () =>
                {
                    if (featureId == null)
                        throw new ArgumentNullException(nameof(featureId));
                    // Registering the same feature again throws instead of replacing it; it must
                    // be removed first.
                    if (_featureToProcessorMap.ContainsKey(featureId))
                        throw new System.Data.Linq.DuplicateKeyException(featureId,
                            string.Format(CultureInfo.InvariantCulture,
                                "The {0} feature has already been registered with the feature directory.",
                                featureId));
                    _featureToProcessorMap[featureId] = new KeyValuePair<Type, object[]>(typeof(T), featureProcessorArguments);
                    _knownFeatures[featureId] = null;
                });
        public void RemoveFeatureRegistration(TEnum featureId) =>
            _syncLockWrapper.Lock(() =>
            {
                if (featureId == null)
                    throw new ArgumentNullException(nameof(featureId));
                if (!_featureToProcessorMap.ContainsKey(featureId))
                    return;
                var processorType = _featureToProcessorMap[featureId].Key;
                // Also drops the shared processor of this type, so a feature of that type built
                // later gets a new instance; services already built keep theirs.
                _knownProcessors[processorType] = null;
                _knownProcessors.Remove(processorType);
                _featureToProcessorMap[featureId] = new KeyValuePair<Type, object[]>();
                _featureToProcessorMap.Remove(featureId);
                _knownFeatures[featureId] = null;
                _knownFeatures.Remove(featureId);
            });

        public IFeatureService this[Enum featureId] =>
            _syncLockWrapper.Lock(() =>
            {
                if (!_knownFeatures.ContainsKey(featureId))
                    throw new ArgumentOutOfRangeException(nameof(featureId));
                // Builds the service on first access and stores it, so later lookups return the
                // same instance.
                return _knownFeatures[featureId] ?? (_knownFeatures[featureId] =
                           ObjectFactory.Create<IFeatureService, FeatureService>(
                               _releasedFeatureProcessor, GetProcessorByFeature(featureId), featureId));
            });

        public FeatureDirectory(IReleasedFeature releasedFeature = null, IObjectFactory objectFactory = null)
        {
            ObjectFactory = objectFactory ?? new ObjectFactory();
            // Without a released-feature source, the default reports nothing released, so only the
            // feature's own processor decides.
            releasedFeature = releasedFeature ?? ObjectFactory.Create<IReleasedFeature, DefaultReleasedFeature>();
            _releasedFeatureProcessor =
                ObjectFactory.Create<IFeatureProcessor, ReleaseFeatureProcessor>(releasedFeature);
            _syncLockWrapper = ObjectFactory.Create<ISyncLockWrapper, SyncLockWrapper>();
        }
        private IFeatureProcessor GetProcessorByFeature(Enum featureId)
        {
            var processorType = _featureToProcessorMap[featureId].Key;
            var featureProcessorArguments = _featureToProcessorMap[featureId].Value;
            // With arguments, a new processor is made for this feature; because the service is
            // cached, this happens once per built service.
            if (featureProcessorArguments != null)
                return ObjectFactory.Create<IFeatureProcessor>(processorType, featureProcessorArguments);
            if (!_knownProcessors.ContainsKey(processorType))
                _knownProcessors[processorType] = ObjectFactory.Create<IFeatureProcessor>(processorType,
                                                       featureProcessorArguments);
            return _knownProcessors[processorType];
        }
    }
}
