/*
 * Attribute for tagging any code element with a feature and a note; it may be applied several
 * times to the same target.
 */
using Lanterex.ExtensibleFeatureFlags.Interfaces.Helper;
using Lanterex.ExtensibleFeatureFlags.Properties;
using System;

namespace Lanterex.ExtensibleFeatureFlags.Implementations.Helper
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FeatureFlagUsageAttribute : Attribute, IFeatureFlagUsageAttribute
    {
        public Enum Feature { get; }
        public string Comments { get; }

        public FeatureFlagUsageAttribute(object feature, string message)
        {
            // The feature arrives as object and is rejected with ArgumentException unless it is an
            // enum value, so a null is rejected too.
            if (!(feature is Enum enumFeature))
                throw new ArgumentException(Resources.FeatureFlagUsageAttributeArgumentExceptionMessage, nameof(feature));
            Feature = enumFeature;
            Comments = message;
        }
    }
}
