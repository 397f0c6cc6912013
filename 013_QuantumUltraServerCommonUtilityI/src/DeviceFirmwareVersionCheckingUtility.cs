namespace QuantumUltraServer.Common.Utility.Implementations
{
    /// <summary>
    /// This utility class provides methods for checking device firmware versions.
    /// </summary>
    public static class DeviceFirmwareVersionCheckingUtility
    {
        private const int MAJOR_VERSION_INDEX = 0;
        private const int MINOR_VERSION_INDEX = 1;
        private const int PATCH_BUILD_VERSION_INDEX = 2;
        private const int INVALID_VALUE = -1;
        private const int DEVELOPMENT_MAJOR_VERSION = 0;
        private const int UNFEASIBLY_HIGH_VERSION = 9999;
        private const string BUILD_SEPARATOR = "-b";
        private const char DOT_SEPARATOR = '.';

        /// <summary>
        /// This method checks if the device firmware version read from the device is suitable or not.
        /// </summary>
        /// <param name="deviceFirmware">The device firmware.</param>
        /// <param name="minimumMajorVersion">The minimum major version.</param>
        /// <param name="minimumMinorVersion">The minimum minor version.</param>
        /// <param name="minimumPatchVersion">The minimum patch version.</param>
        /// <param name="minimumBuildVersion">The minimum build version.</param>
        /// <returns>True if the device firmware is above the minimum specified versions check. False otherwise.</returns>
        public static bool CheckFirmwareVersionEqualToOrGreaterThan(string deviceFirmware, int minimumMajorVersion,
            int minimumMinorVersion = INVALID_VALUE, int minimumPatchVersion = INVALID_VALUE,
            int minimumBuildVersion = INVALID_VALUE)
        {
            if (string.IsNullOrEmpty(deviceFirmware) == false && 
                GetMajorFirmwareVersion(deviceFirmware) > minimumMajorVersion)
            {
                return true;
            }


            if (string.IsNullOrEmpty(deviceFirmware) == false && 
                GetMajorFirmwareVersion(deviceFirmware) == minimumMajorVersion)
            {
                if (minimumMinorVersion <= INVALID_VALUE ||
                    GetMinorFirmwareVersion(deviceFirmware) > minimumMinorVersion)
                {
                    return true;
                }


                if (GetMinorFirmwareVersion(deviceFirmware) == minimumMinorVersion)
                {
                    if (minimumPatchVersion <= INVALID_VALUE ||
                        GetPatchFirmwareVersion(deviceFirmware) > minimumPatchVersion)
                    {
                        return true;
                    }

                    if (GetPatchFirmwareVersion(deviceFirmware) == minimumPatchVersion)
                    {
                        if (minimumBuildVersion <= INVALID_VALUE ||
                            GetBuildFirmwareVersion(deviceFirmware) >= minimumBuildVersion)
                        {
                            return true;
                        }
                    }
                }                
            }

            return false;
        }


        /// <summary>
        /// This method gets the value of the major firmware version from the device firmware read from the device.
        /// </summary>
        /// <param name="firmwareVersion">The device firmware.</param>
        /// <returns>The major firmware version value.</returns>
        private static int GetMajorFirmwareVersion(string firmwareVersion)
        {
            var majorRevNum = GetIntFromString(firmwareVersion.Split(DOT_SEPARATOR)[MAJOR_VERSION_INDEX]);

            if (majorRevNum != DEVELOPMENT_MAJOR_VERSION)
            {
                return majorRevNum;
            }

            // Major revision '0' is the developer's firmware build. Return an unfeasibly high number so this passes a check for a minimum version.
            return UNFEASIBLY_HIGH_VERSION;
        }


        /// <summary>
        /// This method gets the value of the minor firmware version from the device firmware read from the device.
        /// </summary>
        /// <param name="firmwareVersion">The device firmware.</param>
        /// <returns>The minor firmware version value.</returns>
        private static int GetMinorFirmwareVersion(string firmwareVersion)
        {
            return GetIntFromString(firmwareVersion.Split(DOT_SEPARATOR)[MINOR_VERSION_INDEX]);
        }


        /// <summary>
        /// This method gets the value of the patch firmware version from the device firmware read from the device.
        /// </summary>
        /// <param name="firmwareVersion">The device firmware.</param>
        /// <returns>The patch firmware version value.</returns>
        private static int GetPatchFirmwareVersion(string firmwareVersion)
        {
            var versionParts = firmwareVersion.Split(DOT_SEPARATOR);
            var devVersion = versionParts.Length > PATCH_BUILD_VERSION_INDEX ? versionParts[PATCH_BUILD_VERSION_INDEX] : null;

            if (!string.IsNullOrEmpty(devVersion))
            {
                var buildIndex = devVersion.IndexOf(BUILD_SEPARATOR, System.StringComparison.InvariantCulture); // Hyphen as version separator.
                if (buildIndex < 0)
                {
                    return GetIntFromString(devVersion);
                }
                return GetIntFromString(devVersion.Substring(0, buildIndex));
            }

            return INVALID_VALUE;
        }


        /// <summary>
        /// This method gets the value of the build firmware version from the device firmware read from the device.
        /// </summary>
        /// <param name="firmwareVersion">The device firmware.</param>
        /// <returns>The build firmware version value.</returns>
        private static int GetBuildFirmwareVersion(string firmwareVersion)
        {
            var devVersion = firmwareVersion.Split(DOT_SEPARATOR)[PATCH_BUILD_VERSION_INDEX];

            if (!string.IsNullOrEmpty(devVersion))
            {
                var buildIndex = devVersion.IndexOf(BUILD_SEPARATOR, System.StringComparison.InvariantCulture); // Hyphen as version separator. Valid examples: XX.YY.ZZZ-bA
                if (buildIndex < 0)
                {
                    return INVALID_VALUE;
                }
                return GetIntFromString(devVersion.Substring(buildIndex + BUILD_SEPARATOR.Length));
            }

            return INVALID_VALUE;
        }


        /// <summary>
        /// This method converts a provided string to an integer.
        /// </summary>
        /// <param name="versionAsString">The string to be converted to an integer.</param>
        /// <returns>The integer value of the provided string. If the provided string is not an integer then '-1' is returned.</returns>
        private static int GetIntFromString(string versionAsString)
        {
            if (int.TryParse(versionAsString, out var versionAsInt))
            {
                return versionAsInt;
            }

            // Invalid result - return minimum version.
            return INVALID_VALUE;
        }
    }
}
