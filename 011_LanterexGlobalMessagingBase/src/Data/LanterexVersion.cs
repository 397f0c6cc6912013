using System;
using Lanterex.Pro.Communication.Contracts.Data;

namespace Lanterex.GlobalMessaging.Base.Data
{
    /// <summary>
    /// Parse Version string. The expected input format is {N.N.WWWW(buildTag)}-{CommentComment1-Comment2-Comment3-Comment4}-{DD, MMM SHORT YYYY}
    /// </summary>
    public class LanterexVersion : ILanterexVersion
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LanterexVersion()
        {
        }

        /// <summary>
        /// This portion of the version string will only exist if the version being parsed
        /// is the system version. AKA not the version of a plugin.  'N.N.WWWW*'
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// The version number of the parsed entry without the build tag. The build tag is used
        /// just as any other comment string is used to describe temporary information about the version of the code.
        /// The expected input format is {N.N.WWWW(buildTag)}-{CommentComment1-Comment2-Comment3-Comment4}-{DD, MMM SHORT YYYY}
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Parsed string, '1.2.0.1-[beta-Rev2-AddingBrandingHeader]'
        /// </summary>
        public string VersionTag { get; set; }

        /// <summary>
        /// Miscellaneous information included within parenthesis. '(Custom Version)'
        /// </summary>
        public string MiscInfo { get; set; }

        /// <summary>
        /// The installed date time of the version parsed. '2014-09-12 04:38:20.723'
        /// </summary>
        public DateTime? InstalledDateTime { get; set; }

        /// <summary>
        /// Turns the object back into an interpretable string.
        /// </summary>
        public override string ToString()
        {
            string result = null;
            const string FORMAT = @"{0}.{1}.{2}";
            
            const string ASTERISK = "*";
            if (this.Version != null)
            {
                var version = this.Version.ToString();
                var versionSplitArray = version.Split('.');
                string tempVersion = version;
                if (versionSplitArray.Length == 3)
                {
                    if (Convert.ToInt32(versionSplitArray[1])<10)
                        versionSplitArray[1] = "0" + versionSplitArray[1];
                    if (Convert.ToInt32(versionSplitArray[2])<10)
                        versionSplitArray[2] = "000" + versionSplitArray[2];
                    else if (Convert.ToInt32(versionSplitArray[2]) < 100)
                        versionSplitArray[2] = "00" + versionSplitArray[2];
                    else if (Convert.ToInt32(versionSplitArray[2]) < 1000)
                        versionSplitArray[2] = "0" + versionSplitArray[2];

                    tempVersion = string.Format(FORMAT, versionSplitArray[0],versionSplitArray[1],versionSplitArray[2]);
                }

                if (!string.IsNullOrEmpty(this.VersionTag))
                {
                    result = string.Format("{0}-{1}", tempVersion, this.VersionTag);
                }
                else
                {
                    result = tempVersion;
                }
                if (this.IsRunning)
                {
                    result = result + ASTERISK;
                }
                result = result + this.MiscInfo;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.VersionTag))
                {
                    result = this.VersionTag;
                }
                if (this.IsRunning)
                {
                    result = result + ASTERISK;
                }
                result = result + this.MiscInfo;
            }
            return result;
        }
    }
}
