/*
 * Produces the display parameters section of the report for EDID version 1.4. It adds the digital
 * interface standard, colour bit depth and colour encoding formats to the rows the base class
 * provides. Every value is read through EDIDv14DisplayParameters, which views the parameters
 * passed to the constructor as the version 1.4 interface. The getters format those values with
 * display helpers and localized resources, and GenerateReportRowContent lays them out as one
 * indented section.
 */
using System.Collections.Generic;
using System.Text;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class EDIDv14DisplayParametersVM : DisplayParametersVM, IEDIDv14DisplayParametersVM
    {
        private readonly IDisplayParameters _displayParameters;
        private string InterfaceStandardLabel { get { return this.ResourceLocator.GetResourceString("Fixed_InterfaceStandardLabel"); } }
        private string ColorBitDepthLabel { get { return this.ResourceLocator.GetResourceString("Fixed_ColorBitDepthLabel"); } }
        private string ColorEncodingFormatsLabel { get { return this.ResourceLocator.GetResourceString("Fixed_ColorEncodingFormatsLabel"); } }

        public EDIDv14DisplayParametersVM(IDisplayParameters displayParameters, IVendorProductInformation vendorProductInformation)
            : base(displayParameters, vendorProductInformation)
        {
            this._displayParameters = displayParameters;
        }

        public string ColorBitDepth
        {
            get
            {
                // "Undefined" is compared as a plain string and returned unchanged; any other
                // depth goes to the helper together with the localized bits-per-colour unit.
                if (!this.EDIDv14DisplayParameters.ColorBitDepth.Equals("Undefined"))
                    return StringDisplayHelper.GetDisplayString(this.EDIDv14DisplayParameters.ColorBitDepth, this.ResourceLocator.GetResourceString("Fixed_BitsPerColor"));
                else
                    return this.EDIDv14DisplayParameters.ColorBitDepth;
            }
        }

        public string ColorEncodingFormats
        {
            get
            {
                // Each colour space appends its own text to one builder. A null colour space
                // leaves the builder empty, and that empty text still goes through
                // GetDisplayString.
                StringBuilder colorSpaceDisplayString = new StringBuilder();

                IColorSpace colorSpace = this.EDIDv14DisplayParameters.ColorSpace;
                if (colorSpace != null)
                {
                    foreach(ColorSpaceValue colorSpaceValue in colorSpace.ColorSpaces)
                    {
                        ColorspaceDisplayStringHelper.AppendColorspaceDisplayString(colorSpaceDisplayString, colorSpaceValue);
                    }
                }

                return StringDisplayHelper.GetDisplayString(colorSpaceDisplayString.ToString());
            }
        }

        public string DigitalVideoInterfaceStandardSupported { get => GetInterfaceStandardDisplayString(this.EDIDv14DisplayParameters.DigitalVideoInterfaceStandard); }

        public override IList<IReportRowVM> GenerateReportRowContent()
        {
            // Opens with the section title and closes with an empty indented title that acts as a
            // blank spacer; the rows appear in the report in this order.
            return new List<IReportRowVM>()
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(VideoInputDefinitionLabel, VideoSignalInterface),
                new RowWith2ColumnsIndentedVM(InterfaceStandardLabel, DigitalVideoInterfaceStandardSupported),
                new RowWith2ColumnsIndentedVM(ColorBitDepthLabel, ColorBitDepth),
                new RowWith2ColumnsIndentedVM(ColorEncodingFormatsLabel, ColorEncodingFormats),
                new RowWith2ColumnsIndentedVM(MaxImageSizeLabel,MaxImageSize),
                new RowWith2ColumnsIndentedVM(PowerManagementLabel, PowerManagement),
                new TitleIndentedVM(string.Empty)
            };
        }

        /// <summary>
        /// The as cast yields null when the parameters do not implement the version 1.4 interface.
        /// </summary>
        private IEDIDv14DisplayParameters EDIDv14DisplayParameters { get => this._displayParameters as IEDIDv14DisplayParameters; }

        private string GetInterfaceStandardDisplayString(DigitalVideoInterfaceStandard digitalVideoInterfaceStandard)
        {
            // Reserved uses the localized text, the two HDMI variants get hyphenated names, and
            // any other value prints its enum name.
            switch (digitalVideoInterfaceStandard)
            {
                case DigitalVideoInterfaceStandard.FutureUse:
                    return this.ResourceLocator.GetResourceString("Fixed_Reserved");
                case DigitalVideoInterfaceStandard.HDMIa:
                    return "HDMI-a";
                case DigitalVideoInterfaceStandard.HDMIb:
                    return "HDMI-b";
                default:
                    return digitalVideoInterfaceStandard.ToString();
            }
        }
    }
}
