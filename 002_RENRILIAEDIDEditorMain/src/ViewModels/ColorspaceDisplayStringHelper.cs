/*
 * Maps colour space values to short display labels and appends them to a StringBuilder through an
 * extension method. A comma separator is inserted only before YCbCr labels, and only when the
 * builder already holds text.
 */
using System;
using System.Text;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public static class ColorspaceDisplayStringHelper
    {
        #region Constant

        private const string RGBColorSpace = "RGB 4:4:4";
        private const string YCbCr444ColorSpace = "YUV 4:4:4";
        private const string YCbCr422ColorSpace = "YUV 4:2:2";
        private const string YCbCr420ColorSpace = "YUV 4:2:0";

        #endregion // Constant

        #region Public Methods

        /// <summary>
        /// A null builder is ignored without error. For example, on an empty builder, RGB444 then
        /// YCbCr422 gives "RGB 4:4:4, YUV 4:2:2", while YCbCr422 alone gives "YUV 4:2:2". RGB is
        /// always appended with no separator, whatever the builder already holds.
        /// </summary>
        public static void AppendColorspaceDisplayString(this StringBuilder colorspaceDisplayValue, ColorSpaceValue colorspaceValue)
        {
            if (colorspaceDisplayValue == null)
            {
                return;
            }

            string colorSpaceDisplayString = GetColorSpaceDisplayString(colorspaceValue);

            //Check for YCbCr 444/422/420 support
            if (colorspaceValue.Equals(ColorSpaceValue.YCbCr444) || colorspaceValue.Equals(ColorSpaceValue.YCbCr422) ||
                colorspaceValue.Equals(ColorSpaceValue.YCbCr420))
            {
                //Check to determine if it is necessary to add a delimiter.
                if (colorspaceDisplayValue.Length > 0)
                {
                    colorspaceDisplayValue.Append(String.Format(", {0}", colorSpaceDisplayString));
                }
                else
                {
                    colorspaceDisplayValue.Append(colorSpaceDisplayString);
                }
            }
            else
            {
                colorspaceDisplayValue.Append(colorSpaceDisplayString);
            }
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Values outside the four handled cases map to an empty string; the caller then appends
        /// it, which leaves the builder unchanged.
        /// </summary>
        private static string GetColorSpaceDisplayString(ColorSpaceValue colorSpaceValues)
        {
            switch (colorSpaceValues)
            {
                case ColorSpaceValue.RGB444:
                    return RGBColorSpace;
                case ColorSpaceValue.YCbCr444:
                    return YCbCr444ColorSpace;
                case ColorSpaceValue.YCbCr422:
                    return YCbCr422ColorSpace;
                case ColorSpaceValue.YCbCr420:
                    return YCbCr420ColorSpace;
                default:
                    return string.Empty;
            }
        }

        #endregion // Private Methods

    }
}
