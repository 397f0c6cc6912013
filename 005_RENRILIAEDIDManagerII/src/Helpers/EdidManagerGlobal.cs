using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using RENRILIA.EDIDManager.II.Extensions;
using Lanterex.EDIDLib;
using Lanterex.Windows.Resources.Properties;
using RENRILIA.EDIDManager.II.Contracts.Extensions;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.Infrastructure.Helpers;
using IEDIDVM = RENRILIA.EDIDManager.II.Contracts.IEDIDVM;

namespace RENRILIA.EDIDManager.II.Helpers
{
    /// <summary>
    /// The global static class used to hold, format and describe edidManager constants and paths.
    /// </summary>
    public static class EdidManagerGlobal
    {
        /// <summary>
		/// Sets a list that contains HDTV and their respective resolutions.
		/// </summary>
		public static INullDictionary<string, string> HDTVResolutions { get; } = new NullDictionary<string, string>
        {
            {"10240x4320", "8K"},
            { "7680x4320", "8K" },
            { "4096x2160", "4K" },
            { "3840x2160", "4K" },
            { "2048x1080", "2K" },
            { "1920x1080", "1080" },
            { "1920x540",  "1080" },
            { "1280x720",  "720" },
            { "720x480",   "480" },
            { "720x576",   "576" },
            { "480x272",   "288" },
            { "426x240",   "240" },
        };

        #region Formatters

        /// <summary>
        /// String formatter set that yields strings of certain formats 
        /// </summary>
        public struct Formatters
        {
            /// <summary>
            /// Formatter for resolutions of the form HorizontalResolutionxVerticalResolution
            /// </summary>
            /// <param name="pHResolution">The horizontal resolution</param>
            /// <param name="pVResolution">The vertical resolution</param>
            /// <returns>The formatted resolution string</returns>
            public static string Resolution(int pHResolution, int pVResolution)
            {
                string udHResolution = pHResolution != 0 ? Math.Abs(pHResolution).ToString() : ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
                string udVResolution = pVResolution != 0 ? Math.Abs(pVResolution).ToString() : ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
                return (string.Format("{0}x{1}", udHResolution, udVResolution));
            }

            /// <summary>
            /// Formatter for refresh rates of the form RefreshRateHz
            /// </summary>
            /// <param name="pRates">The rates</param>
            /// <returns>The formatted refresh rate string</returns>
            public static string RefreshRate(double[] pRates)
            {
                string refreshRates = pRates != null ? string.Empty : ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
                var resultString = new StringBuilder(refreshRates);

                if (pRates != null)
                {
                    foreach (double refreshRate in pRates)
                    {
                        resultString.Append(refreshRate.ToString(System.Globalization.CultureInfo.CurrentCulture) + "/");
                    }

                    refreshRates = resultString.ToString().TrimEnd('/');
                }

                return string.Format("{0}Hz", refreshRates);
            }

            /// <summary>
            /// Formatter for input timings of the form Resolution @RefreshRateHz
            /// </summary>
            /// <param name="pResolution">The resolution</param>
            /// <param name="pRefreshRate">The refresh rates</param>
            /// <returns>The formatted EDID timing string</returns>
            public static string Timing(string pResolution, string pRefreshRate)
            {
                string resolution = !string.IsNullOrEmpty(pResolution) ? pResolution : Resolution(0, 0);
                string refreshRate = !string.IsNullOrEmpty(pRefreshRate) ? pRefreshRate : ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");

                return string.Format("{0} @{1}", resolution.ToString(), refreshRate.ToString());
            }

            /// <summary>
            /// Formatter for input timings without HDTV support of the form Resolution @RefreshRateHz
            /// </summary>
            /// <param name="pHResolution">The horizontal resolution</param>
            /// <param name="pVResolution">The vertical resolution</param>
            /// <param name="pRefreshRate">The refresh rates</param>
            /// <returns>The formatted EDID timing string</returns>
            public static string Timing(int pHResolution, int pVResolution, double[] pRefreshRate)
            {
                string refreshRate = RefreshRate(pRefreshRate);

                return Timing(Resolution(pHResolution, pVResolution), refreshRate);
            }

            /// <summary>
            /// Formatter for input timings with HDTV support of the form Resolution @RefreshRateHz
            /// </summary>
            /// <param name="pHResolution">The horizontal resolution</param>
            /// <param name="pVResolution">The vertical resolution</param>
            /// <param name="pRefreshRate">The refresh rates</param>
            /// <param name="pIsInterlaced">IF the resolution is interlaced</param>
            /// <param name="pVideoFormat">The video format</param>
            /// <param name="isYUVSupported">If the resolutions supports YUV 4:2:0 color space</param>
            /// <returns>The formatted EDID timing string</returns>
            public static string HdtvTiming(int pHResolution, int pVResolution, double[] pRefreshRate, bool pIsInterlaced, eSummaryVideoFormat pVideoFormat, bool isYUVSupported)
            {
                string resolution = Resolution(pHResolution, pVResolution);
                string refreshRate = RefreshRate(pRefreshRate);

                if (pVideoFormat.ToString() == eSummaryVideoFormat.EDID_VIDEO_HDMI.ToString())
                {
                    resolution = HdtvResolutionFormatter(pHResolution, pVResolution, pIsInterlaced, true, isYUVSupported);
                }

                return Timing(resolution, refreshRate);
            }

            /// <summary>
            /// Formatter for input timings of the form Resolution @RefreshRateHz
            /// </summary>
            /// <param name="pHResolution">The horizontal resolution</param>
            /// <param name="pVResolution">The vertical resolution</param>
            /// <param name="pIsInterlaced">IF the resolution is interlaced</param>
            /// <param name="pVideoFormat">The video format</param>
            /// <param name="isYUVSupported">If the resolutions supports YUV 4:2:0 color space</param>
            /// <returns>The formatted EDID timing string</returns>
            public static string HdtvResolution(int pHResolution, int pVResolution, bool pIsInterlaced, eSummaryVideoFormat pVideoFormat, bool isYUVSupported)
            {
                string resolution = string.Empty;

                if (pVideoFormat.ToString() == eSummaryVideoFormat.EDID_VIDEO_HDMI.ToString())
                {
                    resolution = HdtvResolutionFormatter(pHResolution, pVResolution, pIsInterlaced, true, isYUVSupported);
                }

                return resolution;
            }

            /// <summary>
            /// Formats the sitcon hdtv timing to use the hdtv format (ex: 3840x2160p50 vs 3840x2160)
            /// </summary>
            /// <param name="horizontalResolution">The horizontal resolution.</param>
            /// <param name="verticalResolution">The vertical resolution.</param>
            /// <param name="isInterlaced">IF the resolution is interlaced.</param>
            /// <param name="isHDTV">IF the resolution needs to be formatted as HDTV</param>
            /// <param name="isYUVSupported">If the resolutions supports YUV 4:2:0 color space</param>
            /// <returns>The formatted string</returns>
            private static string HdtvResolutionFormatter(int horizontalResolution, int verticalResolution, bool isInterlaced, bool isHDTV, bool isYUVSupported)
            {
                int hResolution = Math.Abs(horizontalResolution);
                int vResolution = Math.Abs(verticalResolution);
                //Creates the resolution string and the associated hdtv string if it exists else it's going to be empty.
                string resolution = Resolution(hResolution, vResolution);
                string interlacedString = isInterlaced ? "i" : "p";
                //If hResolution is not > 2000 that it's not an 2k or ultra high definition timing and we don't want to use the p or i to display
                interlacedString = hResolution < 2000 ? interlacedString : string.Empty;

                string hdtv = EdidManagerGlobal.HDTVResolutions[resolution];
                //Quick easy test for the yuv 4:2:0 support.
                string yuvSupportString = isYUVSupported ? " (4:2:0)" : string.Empty;

                //Just check that the hdtv string isn't empty an create the new hdtv string.  If it is we just want to display the resolution.
                hdtv = !string.IsNullOrEmpty(hdtv) ? hdtv + interlacedString + yuvSupportString : resolution;

                return hdtv;
            }

            /// <summary>
            /// Formats the audio format to a string
            /// </summary>
            /// <param name="pAudioFormat">the audio format</param>
            /// <returns>the audio formatted string</returns>
            public static string Audio(eSummaryAudioFormat pAudioFormat)
            {
                var audioFormat = (eSummaryAudioFormat)pAudioFormat;
                var fieldInfo = audioFormat.GetType().GetField(audioFormat.ToString());
                var descriptionAttribur = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                var description = descriptionAttribur.Length > 0 ? descriptionAttribur[0].Description : Constants.DefaultHyphen;

                if (string.Compare(description, "None") == 0)
                {
                    description = ResourceManagerService.Instance.GetResourceString("Fixed_None");
                }

                return description;
            }

            /// <summary>
            /// Formats the audio format to a string
            /// </summary>
            /// <param name="pIdx">the audio format</param>
            /// <returns>the audio formatted string</returns>
            public static string Audio(int pIdx)
            {
                //make sure its in range and not timings
                if (pIdx > (int)eSummaryAudioFormat.EDID_None && pIdx <= Enum.GetNames(typeof(eSummaryAudioFormat)).Length - 1)
                {
                    eSummaryAudioFormat itt = (eSummaryAudioFormat)pIdx;
                    var fieldInfo = itt.GetType().GetField(itt.ToString());
                    var descriptionAttribur = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

                    string description = descriptionAttribur.Length > 0 ? descriptionAttribur[0].Description : Constants.DefaultHyphen;

                    if (string.Compare(description, "None") == 0)
                    {
                        description = ResourceManagerService.Instance.GetResourceString("Fixed_None");
                    }

                    return description;
                }

                return " - ";
            }

            /// <summary>
            /// Formats the Video format to a string.
            /// </summary>
            /// <param name="idx">The format index.</param>
            /// <returns>The video formatted string.</returns>
            public static string Video(int idx)
            {
                //make sure its in range
                if (idx > 0 && idx <= Enum.GetNames(typeof(EDIDVideoFormat)).Length - 1)
                {
                    return Converters.ConvertVideoFormatToDisplayString((EDIDVideoFormat)idx);
                }

                return " - ";
            }
        }

        #endregion

        #region Converters
        /// <summary>
        /// Conversion utilities between various formats and objects
        /// </summary>
        public struct Converters
        {
            /// <summary>
            /// Converts the resolution of the EDID into a display string.
            /// </summary>
            /// <param name="edid">The EDID.</param>
            /// <returns>The Resolution String</returns>
            public static string ConvertResolutionToDisplayString(IEDIDVM edid)
            {
                string resolution = Formatters.Resolution(0, 0);

                if (edid == null)
                {
                    return resolution;
                }

                resolution = Formatters.Resolution(edid.HorizontalResolution, edid.VerticalResolution);

                if (edid.IsHDTVResolution)
                {
                    string hdtv = EdidManagerGlobal.HDTVResolutions[resolution];

                    bool addInterlacedDesignation = !string.IsNullOrEmpty(hdtv) && !hdtv.Contains("K");
                    string interlacedString = string.Empty;

                    if (addInterlacedDesignation)
                    {
                        interlacedString = edid.IsInterlaced ? "i" : "p";
                    }

                    if (!string.IsNullOrEmpty(hdtv))
                    {
                        return resolution = string.Format("{0}{1}", hdtv, interlacedString);
                    }
                }

                return resolution;
            }

            /// <summary>
            /// Converts the video format enum into a display string.
            /// </summary>
            /// <param name="videoFormat">The video format.</param>
            /// <returns>The display string representing the video format.</returns>
            public static string ConvertVideoFormatToDisplayString(EDIDVideoFormat videoFormat)
            {
                var field = typeof(EDIDVideoFormat).GetField(videoFormat.ToString());
                var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes.Length == 0)
                {
                    return videoFormat.ToString();
                }

                return attributes[0].Description;
            }
        }
        #endregion

        #region Paths
        /// <summary>
        /// Helpful paths already constructed
        /// </summary>
        public struct Paths
        {
            /// <summary>
            /// Path for the factory default EDID files.
            /// </summary>
            public static string LanterexFactoryDefaultFolder
            {
                get
                {
                    string path = CreateCommonPath("Contoso\\EDID Library\\Contoso Factory Default EDID files");
                    var dirInfo = new DirectoryInfo(path);

                    if ((dirInfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {
                        dirInfo.Attributes |= FileAttributes.ReadOnly;
                    }

                    return path;
                }
            }

            /// <summary>
            /// Path for the EDIDs downloaded from the web.
            /// </summary>
            public static string DownloadsFolder
            {
                get { return CreateCommonPath("Contoso\\EDID Library\\Downloads"); }
            }

            /// <summary>
            /// Path for the friendly name EDIDs.
            /// </summary>
            public static string EDIDLibrary
            {
                get { return CreateCommonPath("Contoso\\EDID Library"); }
            }

            /// <summary>
            /// Path for the favorite EDIDs
            /// </summary>
            public static string FavoriteEDID
            {
                get { return CreateCommonPath("Contoso\\Favorite EDIDs"); }
            }

            /// <summary>
            /// Path for the custom created EDID.
            /// </summary>
            public static string Customs
            {
                get
                {
                    return CreateLocalPath("Contoso\\EDIDManager_II\\Temp\\Customs");
                }
            }

            /// <summary>
            /// Creates a valid path in the public documents folder given a relative path
            /// </summary>
            /// <param name="path">full path, starting from the public documents folder</param>
            /// <returns>The full created path</returns>
            private static string CreateCommonPath(string path)
            {
                string fullPath = Infrastructure.Helpers.Paths.GetSpecialFolder(Environment.SpecialFolder.CommonDocuments);
                fullPath = Path.Combine(fullPath, path.Replace('\\', Path.DirectorySeparatorChar));//This is either a file or directory based on the contract.

                //Common approach for anyone needing to make sure the directory is accessible
                if (Directory.Exists(fullPath))
                {
                    return fullPath;
                }

                try
                {
                    Directory.CreateDirectory(fullPath);
                }
                catch (Exception e)
                {
                    throw new Exception("The Contoso directory cannot be created in the common application data. " + e.Message);
                }

                return fullPath;
            }

            /// <summary>
            /// Creates a valid path in the local users AppData\Local folder given a relative path
            /// </summary>
            /// <param name="_path">full path, starting from local application data</param>
            /// <returns>The full created path</returns>
            private static string CreateLocalPath(string _path)
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                path = Path.Combine(path, _path.Replace('\\', Path.DirectorySeparatorChar));//This is either a file or directory based on the contract.

                //Common approach for anyone needing to make sure the directory is accessible
                if (Directory.Exists(path))
                {
                    return path;
                }

                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    throw new Exception("The Contoso directory cannot be created in the Local application data. " + e.Message);
                }

                return path;
            }
        }
        #endregion

        #region Clean

        /// <summary>
        /// Cleaning utilities.
        /// </summary>
        public struct Clean
        {
            /// <summary>
            /// Cleans the given folder. Not supported.
            /// </summary>
            /// <param name="pPath">path of directory to clean</param>
            /// <returns>if the clean was successfull</returns>
            public static bool Folder(string pPath)
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region Constants
        /// <summary>
        /// Static constant values used in Edid Manager
        /// </summary>
        public struct Constants
        {
            /// <summary>
            /// The extension for edid files
            /// </summary>
            public const string EdidDialogFilter = "binary Files (.bin)|*.bin";

            /// <summary>
            /// Edid File extension  .bin
            /// </summary>
            public const string EdidFileExtension = ".bin";

            /// <summary>
            /// Manufacturer String
            /// </summary>
            public const string LanterexManufacturerName = "Contoso";

            /// <summary>
            /// Default String to show for FilterOptions
            /// </summary>
            public const string DefaultFilterOptionString = "All";

            /// <summary>
            /// Default String to show for Dash
            /// </summary>
            public const string DefaultHyphen = " - ";

            /// <summary>
            /// The message to show for inputs that don't support EDID assignments
            /// </summary>
            public const string EDIDNotSupportedString = "Input format does not support EDID assignment";
        }
        #endregion
    }
}
