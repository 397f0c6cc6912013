/*
 * Enables a feature when the application settings hold a key equal to the enum's name and its
 * value parses as true.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;

namespace Lanterex.ExtensibleFeatureFlags.Implementations.FeatureProcessors
{
    public class ConfigurationFeatureProcessor : FeatureProcessorBase
    {
        protected override bool GetIsEnabled(Enum featureId)
        {
            if (featureId == null)
                return false;

            var key = featureId.ToString();
            if (!ContainsKey(ConfigurationManager.AppSettings, key))
                return false;

            bool isEnabled;
            // Text such as "True" or "true" enables the feature; any other text, such as "1" or
            // "yes", fails to parse and yields false.
            return bool.TryParse(ConfigurationManager.AppSettings[key], out isEnabled) && isEnabled;
        }

        private bool ContainsKey(NameValueCollection appSettings, string target) =>
            appSettings.AllKeys.Any(appSetting => appSetting == target);
    }
}
