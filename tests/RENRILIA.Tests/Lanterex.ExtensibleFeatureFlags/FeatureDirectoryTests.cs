/*
 * Registers enum values with a FeatureDirectory under ConfigurationFeatureProcessor. It checks
 * that the config setting decides IsEnabled and which of the two delegates runs, and that
 * registering a value twice throws DuplicateKeyException.
 */
using System.Data.Linq;
using Lanterex.ExtensibleFeatureFlags;
using Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors;
using Xunit;

namespace RENRILIA.Tests.Lanterex.ExtensibleFeatureFlags
{
    public class FeatureDirectoryTests
    {
        // The test's own config (App.config) sets EnabledFeature to true and DisabledFeature to false.
        public enum Features { EnabledFeature, DisabledFeature, UnsetFeature }

        [Theory]
        [InlineData(Features.EnabledFeature, true)]
        [InlineData(Features.DisabledFeature, false)]
        [InlineData(Features.UnsetFeature, false)]
        public void ConfigurationDecidesWhichBranchRuns(Features feature, bool enabled)
        {
            var directory = new FeatureDirectory<Features>();
            directory.RegisterFeature<ConfigurationFeatureProcessor>(feature);
            string ran = null;

            // ran keeps the text of the last delegate that ran; null afterwards would mean that
            // neither ran.
            directory[feature].Run(() => ran = "run").OtherwiseRun(() => ran = "otherwise");

            Assert.Equal(enabled, directory[feature].IsEnabled);
            Assert.Equal(enabled ? "run" : "otherwise", ran);
        }

        [Fact]
        public void SecondRegistrationIsRefused()
        {
            var directory = new FeatureDirectory<Features>();
            directory.RegisterFeature<ConfigurationFeatureProcessor>(Features.EnabledFeature);

            // The first registration, on the line above, must succeed; only the repeat with the
            // same value throws.
            Assert.Throws<DuplicateKeyException>(() =>
                directory.RegisterFeature<ConfigurationFeatureProcessor>(Features.EnabledFeature));
        }
    }
}
