/*
 * Answers whether one feature is on and runs callbacks to match. A feature counts as enabled when
 * it is released or its own processor enables it.
 */
using System;
using Lanterex.ExtensibleFeatureFlags.Interfaces;

namespace Lanterex.ExtensibleFeatureFlags.Implementations
{
    public class FeatureService : FeatureServiceBase, IFeatureService
    {
        private readonly IFeatureProcessor _featureProcessor;

        /// <summary>
        /// The release check runs first and short-circuits, so a released feature never reaches its
        /// own processor.
        /// </summary>
        public bool IsEnabled => IsReleased() || _featureProcessor.IsEnabled(FeatureId);

        public FeatureService(IFeatureProcessor releaseFeatureProcessor, IFeatureProcessor featureProcessor,
            Enum featureId) : base(releaseFeatureProcessor, featureId)
        {
            _featureProcessor = featureProcessor;
        }

        /// <summary>
        /// Returns this in both cases so OtherwiseRun can be chained; a null action is ignored.
        /// </summary>
        public IFeatureService Run(Action action)
        {
            if (!IsEnabled)
                return this;
            action?.Invoke();
            return this;
        }

        public void OtherwiseRun(Action action)
        {
            if (IsEnabled)
                return;

            action?.Invoke();
        }
    }
}
