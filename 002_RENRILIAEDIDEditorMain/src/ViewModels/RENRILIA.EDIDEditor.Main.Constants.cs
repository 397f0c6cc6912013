/*
 * Shared display formats, units and sentinel values that the view models use when they turn EDID
 * numbers into report text.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public static class DisplayConstants
    {

        /// <summary>
        /// These are standard .NET numeric format strings: F2 renders 59.9401 as 59.94, and F3
        /// renders it as 59.940.
        /// </summary>
        public const string TwoDecimalDisplayFormat = "F2";
        public const string ThreeDecimalDisplayFormat = "F3";
        public const string HorizontalFrequencyUnit = "kHz";
        public const string VerticalFrequencyUnit = "Hz";

        public const int ZeroValue = 0;
        public const string Undefined = "Undefined";
        public const string HDMIa = "HDMI-a";
        public const string HDMIb = "HDMI-b";

        /// <summary>
        /// Composite formats that take a low value and a high value: with 30 and 83, the horizontal
        /// format yields 30 - 83 kHz.
        /// </summary>
        public const string ScanRangeHorizontalFormat = "{0} - {1} kHz";
        public const string ScanRangeVerticalFormat = "{0} - {1} Hz";

        public const string PixelClockUnit = "MHz";
        public const string InterlacedIdentifier = "i";
        public const string NonInterlacedIdentifier = "p";

        /// <summary>
        /// Eight standard timing slots, and OneBaseStartValue is for counters that begin at 1
        /// rather than 0.
        /// </summary>
        public const int MaxStandardTimingsCount = 8;
        public const int OneBaseStartValue = 1;
    }
}
