/*
 * Turns a version string into an ILanterexVersion, or returns null for null or empty input. A '*'
 * sets IsRunning, text from the first '(' becomes MiscInfo, the rest splits on '-' or '_' into a
 * version and a tag, and text after the last '-' may yield an install date.
 */
using System;
using Lanterex.GlobalMessaging.Base.Data;
using System.Linq;
using Lanterex.Pro.Communication.Contracts.Data;
using System.Globalization;

namespace Lanterex.GlobalMessaging.Base.Utility
{
    public class StringToLanterexVersionConverter
    {
        public static ILanterexVersion ToLanterexVersion (string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            string subString = null;

            var lanterexVersion = new LanterexVersion();
            // Check if the version is the running version
            if (!input.Contains('*'))
            {
                lanterexVersion.IsRunning = false;
                
                if (input.Contains('('))
                {
                    subString = input.Remove(input.IndexOf('('));
                }
            }
            else
            {
                lanterexVersion.IsRunning = true;
                if (input.Contains('*'))
                {
                    subString = input.Remove(input.IndexOf('*'));
                }
            }
            string[] parts;
            if(subString == null)
            {
                parts = SplitInputString(input);
            }
            else
            {
                parts = SplitInputString(subString);
            }
            
            if (parts.Count() == 0)
            {
                return null;
            }
            var version = new Version(0, 0, 0);
            // On failure TryParse sets version to null, so the 0.0.0 default does not survive and
            // text such as 'beta' leaves Version null.
            Version.TryParse(parts[0], out version);
            lanterexVersion.Version = version;

            if (parts.Count() >= 2)
            {
                lanterexVersion.VersionTag = AssemblyVersionTag(parts);
            }
            else if (lanterexVersion.Version == null)
            {
                lanterexVersion.VersionTag = parts[0];
            }

            if (input.Contains('('))
            {
                lanterexVersion.MiscInfo = input.Substring(input.IndexOf('('));
            }

            int lengthOfDateSubstring = input.LastIndexOf(' ') - input.LastIndexOf('-');
            if(lengthOfDateSubstring > 0)
            {
                subString = input.Substring(input.LastIndexOf('-') + 1, lengthOfDateSubstring - 1);
            
            // Day and month names are read in English whatever the machine culture. If parsing
            // fails, InstalledDateTime stays null.
            CultureInfo cultureInfo = new CultureInfo("en-US", true);
            DateTime installedDateTime;
            if (DateTime.TryParseExact(subString, "ddd, dd MMM yyyy HH:mm", cultureInfo, DateTimeStyles.None, out installedDateTime))
            {
                lanterexVersion.InstalledDateTime = installedDateTime;
            }
            }

            return lanterexVersion;
        }

        /// <summary>
        /// Splits on whichever of '-' or '_' comes first, so the other character stays inside the
        /// parts. With neither, the whole string is the only part.
        /// </summary>
        internal static string[] SplitInputString(string input)
        {
            string[] result;
            int indexOfDash = input.IndexOf('-');
            int indexOfUnderscore = input.IndexOf('_');
            if (indexOfDash >= 0 && indexOfUnderscore >= 0)
            {
                //This condition shouldn't happen in our framework, but does happen in the xml imports of 27e
                if (indexOfDash < indexOfUnderscore)
                {
                    result = input.Split('-');
                }
                else
                {
                    result = input.Split('_');
                }
            }
            else if (indexOfDash >= 0)
            {
                result = input.Split('-');
            }
            else
            {
                result = input.Split('_');
            }

            return result;
        }

        internal static string AssemblyVersionTag(string[] parts)
        {
            string versionTag = null;

            //"1.2.0.5-beta-Rev1-AddedPrototypeAuth-FixedLowerAuth"
            for (int i = 1; i < parts.Length; i++)
            {
                versionTag = versionTag + parts[i] + "-";
            }
            versionTag = versionTag.Remove(versionTag.LastIndexOf("-"));

            return versionTag;
        }
    }
}
