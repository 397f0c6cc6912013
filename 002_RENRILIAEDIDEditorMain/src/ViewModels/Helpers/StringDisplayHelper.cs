using RENRILIA.EDIDEditor.Main.Properties;
using RENRILIA.EDIDEditor.Model;
using Lanterex.Windows.Resources.Properties;
using System;

namespace RENRILIA.EDIDEditor.Main.ViewModels.Helpers
{
    /// <summary>
    /// Utility class with shared methods that will provider the display strings for the shared database properties.
    /// </summary>
    public static class StringDisplayHelper
    {
        /// <summary>
        /// Returns the display string for a given display value.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <returns>The display string for a given display value</returns>
        public static string GetDisplayString(this string displayValue)
        {
            // Check if display value is null or empty. Return Not Applicable display string.
            if (!string.IsNullOrEmpty(displayValue))
                return displayValue;
            else
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        /// <summary>
        /// Returns the display string for a given display value and display description.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <returns>The display string for a given display value and display description</returns>
        public static string GetDisplayString(this string displayValue, string displayDescription)
        {
            // Check if display value is null or empty. Return Not Applicable display string.
            if (!string.IsNullOrEmpty(displayValue))
                return string.Format("{0} {1}", displayValue, displayDescription);
            else
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        /// <summary>
        /// Returns the display string for a given display value and display description.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <returns>The display string for a given display value and display description</returns>
        public static string GetDisplayString(this int displayValue, string displayDescription)
        {
            // Check if display value is less than 1. Return Not Applicable display string.
            if (displayValue >= 1)
                return string.Format("{0} {1}", displayValue, displayDescription);
            else
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        /// <summary>
        /// Returns the display string for a given display value and display description.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <returns>The display string for a given display value and display description</returns>
        public static string GetDisplayString(this double displayValue, string displayDescription)
        {
            // Check if display value is less than 1. Return Not Applicable display string.
            if (displayValue >= 1)
                return string.Format("{0} {1}", displayValue, displayDescription);
            else
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");

        }

        /// <summary>
        /// Returns the display string for a given display value and display description, specified by the format parameter.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <param name="format">Format string</param>
        /// <returns>Display string</returns>
        public static string GetDisplayString(this double displayValue, string displayDescription, string format)
        {
            // Check if display value is less than 1. Return Not Applicable display string.
            if (displayValue >= 1)
                return string.Format("{0} {1}", displayValue.ToString(format), displayDescription);
            else
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
        }

        /// <summary>
        /// Returns the display string for a given display value and display description, specified by the format parameter.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <param name="format">Format string</param>
        /// <param name="showDecimalForWholeNuumber">Flag to show context for decimal format</param>
        /// <param name="showValueForZeroData">Flag to show data for zero value EDID External Monitor Subsection</param>

        /// <returns>Display string</returns>
        public static string GetDisplayString(this double displayValue, string displayDescription, string format, bool showDecimalForWholeNuumber, bool showValueForZeroData)
        {
            string displayFormat;

            if (showDecimalForWholeNuumber) // if showDecimalForWholeNuumber : true. Show display values as is
                displayFormat = string.Format("{0} {1}", displayValue.ToString(format), displayDescription);
            else // showDecimalForWholeNuumber : false.
            {
                if (displayValue % 1 == 0)
                    displayFormat = string.Format("{0} {1}", displayValue.ToString(), displayDescription);
                else
                    displayFormat = string.Format("{0} {1}", displayValue.ToString(format), displayDescription);
            }

            if (!showValueForZeroData)
            {
                if (displayValue >= 1)
                    return displayFormat;
                else
                    return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
            }
            else
                return displayFormat;
        }

        /// <summary>
        /// Returns the display string for a given display value and display description, specified by the format parameter.
        /// </summary>
        /// <param name="displayValue">The reference display value</param>
        /// <param name="displayDescription">The reference display description</param>
        /// <param name="format">Format string</param>
        /// <param name="showDecimalForWholeNuumber">Flag to show context for decimal format</param>
        /// <param name="showValueForZeroData">Flag to show data for zero value EDID External Monitor Subsection</param>
        /// <returns>Display string</returns>
        public static string GetDisplayString(this string displayValue, string displayDescription, string format, bool showDecimalForWholeNuumber, bool showValueForZeroData)
        {
            return GetDisplayString(double.Parse(displayValue), displayDescription, format, showDecimalForWholeNuumber, showValueForZeroData);
        }

        /// <summary>
        /// Returns the display string for a given supported value.
        /// </summary>
        /// <param name="supported">The reference supported value</param>
        /// <returns>The display string for a given supported value</returns>
        public static string GetSupportedDisplayString(this Supported supported)
        {
            switch (supported)
            {
                case Supported.Yes:
                    return ResourceManagerService.Instance.GetResourceString("Fixed_SupportedString");
                case Supported.No:
                    return ResourceManagerService.Instance.GetResourceString("Fixed_NotSupportedString");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the display string for a given optional value.
        /// </summary>
        /// <param name="optional">The reference optional value</param>
        /// <returns>The display string for a given optional value</returns>
        public static string GetOptionalDisplayString(Optional optional)
        {
            switch (optional)
            {
                case Optional.Yes:
                    return ResourceManagerService.Instance.GetResourceString("Fixed_OptionalString");
                case Optional.No:
                    return ResourceManagerService.Instance.GetResourceString("Fixed_RequiredString");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the display text for given video format.
        /// </summary>
        /// <param name="videoFormat">The reference video format</param>
        /// <returns>Display text</returns>
        public static string GetVideoFormatDisplayText(DetailedVideoFormat videoFormat)
        {
            string videoFormatText;
            switch (videoFormat)
            {
                case DetailedVideoFormat.DisplayPortVersion11:
                    videoFormatText = "DisplayPort 1.1";
                    break;
                case DetailedVideoFormat.DisplayPortVersion12:
                    videoFormatText = "DisplayPort 1.2";
                    break;
                case DetailedVideoFormat.DisplayPortVersion14:
                    videoFormatText = "DisplayPort 1.4";
                    break;
                case DetailedVideoFormat.DualLinkDVI:
                    videoFormatText = "DVI Dual Link";
                    break;
                case DetailedVideoFormat.HDMIv13:
                    videoFormatText = "HDMI 1.3";
                    break;
                case DetailedVideoFormat.HDMIv14:
                    videoFormatText = "HDMI 1.4";
                    break;
                case DetailedVideoFormat.HDMIv20:
                    videoFormatText = "HDMI 2.0";
                    break;
                case DetailedVideoFormat.HDMIv21:
                    videoFormatText = "HDMI 2.1";
                    break;
                case DetailedVideoFormat.SingleLinkDVI:
                    videoFormatText = "DVI Single Link";
                    break;
                case DetailedVideoFormat.VGA:
                    videoFormatText = "VGA";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("videoFormat", "videoFormat is not supported");
            }

            return videoFormatText;
        }

        /// <summary>
        /// Returns the Max FRL display string.
        /// </summary>
        /// <param name="maxFRLRate">The reference Max FRL Rate value</param>
        /// <returns>Max FRL display string</returns>
        public static string GetMaxFRLDisplayString(Max_FRL_Rate maxFRLRate)
        {
            switch (maxFRLRate)
            {
                case Max_FRL_Rate.No_Fixed_Rate_Link:
                    return Resources.Fixed_NotSupportedString;
                case Max_FRL_Rate._3_Gbps_3_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 3, 3);
                case Max_FRL_Rate._6_Gbps_3_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 6, 3);
                case Max_FRL_Rate._6_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 6, 4);
                case Max_FRL_Rate._8_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 8, 4);
                case Max_FRL_Rate._10_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 10, 4);
                case Max_FRL_Rate._12_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 12, 4);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the Max FRL display string.
        /// </summary>
        /// <param name="maxFRLRate">The reference Max FRL Rate value</param>
        /// <returns>Max FRL display string</returns>
        public static string GetMaxFRLDisplayString(DSC_Max_FRL_Rate maxFRLRate)
        {
            switch (maxFRLRate)
            {
                case DSC_Max_FRL_Rate.No_Fixed_Rate_Link:
                    return Resources.Fixed_NotSupportedString;
                case DSC_Max_FRL_Rate._3_Gbps_3_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 3, 3);
                case DSC_Max_FRL_Rate._6_Gbps_3_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 6, 3);
                case DSC_Max_FRL_Rate._6_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 6, 4);
                case DSC_Max_FRL_Rate._8_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 8, 4);
                case DSC_Max_FRL_Rate._10_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 10, 4);
                case DSC_Max_FRL_Rate._12_Gbps_4_Lane:
                    return string.Format(Resources.Fixed_GpbsLanes, 12, 4);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the Max DSC Slice display string.
        /// </summary>
        /// <param name="dSCMaxSlices">The reference Max DSC Slices value</param>
        /// <returns>Max DSC Slice display string</returns>
        public static string GetMaxDSCSlicesDisplayString(DSC_Max_Slices dSCMaxSlices)
        {
            switch (dSCMaxSlices)
            {
                case DSC_Max_Slices.DSC1a_Not_Supported:
                    return Resources.Fixed_NotSupportedString;
                case DSC_Max_Slices._1_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 1, 340);
                case DSC_Max_Slices._2_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 2, 340);
                case DSC_Max_Slices._4_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 4, 340);
                case DSC_Max_Slices._8_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 8, 340);
                case DSC_Max_Slices._8_Slice_400:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 8, 400);
                case DSC_Max_Slices._12_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 12, 400);
                case DSC_Max_Slices._16_Slice:
                    return string.Format(Resources.Fixed_SlicesPerMHz, 16, 400);
                default:
                    return Resources.Fixed_Reserved;
            }
        }
    }
}
