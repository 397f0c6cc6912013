/*
 * Both methods match the same pattern: the leading dotted numbers form the version, and whatever
 * follows is the tag.
 */
using System;
using System.Text.RegularExpressions;

namespace Lanterex.Configuration.Services.Utility
{
    /// <summary>
    /// Splits a firmware version such as "3.01.0012-b004" into its version (3.1.12) and its tag ("b004").
    /// </summary>
    public static class StringToVersionConverter
    {
        /// <summary>
        /// Group 1 takes two to four numeric parts, the range Version.TryParse accepts; group 2
        /// keeps the rest.
        /// </summary>
        private static readonly Regex VersionPattern = new Regex(@"^\s*(\d+(?:\.\d+){1,3})(.*)$");

        public static Version ToVersion(string version)
        {
            Version result;
            var match = VersionPattern.Match(version ?? "");
            return match.Success && Version.TryParse(match.Groups[1].Value, out result) ? result : null;
        }

        public static string ToVersionTag(string version)
        {
            var match = VersionPattern.Match(version ?? "");
            // Group 2 of "3.01.0012-b004" is "-b004", which is trimmed to "b004"; null or text
            // without a version gives an empty tag.
            return match.Success ? match.Groups[2].Value.Trim(' ', '-', '(', ')') : string.Empty;
        }
    }
}
