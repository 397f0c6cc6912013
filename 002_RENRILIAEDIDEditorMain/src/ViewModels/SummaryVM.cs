/*
 * Turns the summary part of a parsed EDID into display text and report rows. Each public property
 * reads the content object passed to the constructor every time it is accessed, and formats the
 * value through extension helpers and resource strings; nothing is cached.
 * GenerateReportRowContent pairs each localized label with its value as a two-column row. The
 * report strategies then draw these rows into the PDF.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RENRILIA.EDIDEditor.Facade;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
   
    /// <summary>
    /// Header summary display view model.
    /// </summary>
    public class SummaryVM : ViewModel, ISummaryVM, IReportRowContent
    {
        /// <summary>
        /// The content object is never null-checked; every property dereferences it and its
        /// sub-objects directly.
        /// </summary>
        private readonly IEDIDContentDTO _edidContentDTO;

        #region String Constants

        /// <summary>
        /// With horizontal 1920, vertical 1080 and interlace set, this gives "1920 x 1080i @"
        /// followed by the formatted frequency. The progressive format below differs only in using
        /// "p".
        /// </summary>
        private const string InterlaceResolutionDisplayFormat = "{0} x {1}i @{2}";
        private const string ResolutionDisplayFormat = "{0} x {1}p @{2}";

        /// <summary>
        /// Each label property fetches its resource string on every read instead of storing it.
        /// </summary>
        public string VideoFormatLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryVideoFormatLabel"); } }
        public string ManufacturerAndProductIDLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryManufacturerAndProductIDLabel"); } }
        public string ProductNameLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryProductNameLabel"); } }
        public string NativeResolutionLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryNativeResolutionLabel"); } }
        public string MaxResolutionLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryMaxResolutionLabel"); } }
        public string MaxPixelClockLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryMaxPixelClockLabel"); } }
        public string ColorspaceLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryColorspaceLabel"); } }
        public string ColorBitDepthLabel { get { return this.ResourceLocator.GetResourceString("Fixed_SummaryColorBitDepthLabel"); } }

        #endregion

     
        /// <summary>
        /// Constructor
        /// </summary>
        public SummaryVM(IEDIDContentDTO edidContentDTO)
            : base(ResourceLocatorDefault.Instance)
        {
            _edidContentDTO = edidContentDTO;
        }

        /// <summary>
        /// Gets the audio type text.
        /// </summary>
        protected static string GetAudioTypeDisplayText(AudioFormat audioFormat)
        {
            // Any audio format not listed returns an empty string instead of throwing. These
            // strings come from a different resource service than the instance ResourceLocator.
            switch (audioFormat)
            {
                case AudioFormat.LPCM:
                    return Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("AudioType_DisplayText_LPCM");
                case AudioFormat.SPDIF:
                    return Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("AudioType_DisplayText_SPDIF");
                case AudioFormat.Multi:
                    return Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("AudioType_DisplayText_MultiChannel");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the color bit depth.
        /// </summary>
        public string ColorBitDepth
        {
            get
            {
                // A value equal to the text "Undefined" is returned as is. Any other value goes
                // through GetDisplayString with the localized bits-per-color text.
                return this._edidContentDTO.SummaryInformation.ColorBitDepth.Equals("Undefined") ? this._edidContentDTO.SummaryInformation.ColorBitDepth : this._edidContentDTO.SummaryInformation.ColorBitDepth.GetDisplayString(ResourceLocator.GetResourceString("Fixed_BitsPerColor"));
            }
        }

        /// <summary>
        /// Gets the colorspace.
        /// </summary>
        public string Colorspace
        {
            get
            {
                var builder = new StringBuilder();
                var colorspace = this._edidContentDTO.SummaryInformation.ColorSpace;
                // A null colorspace leaves the builder empty, and that empty text still passes
                // through GetDisplayString.
                if (colorspace != null)
                {
                    foreach (var current in colorspace.ColorSpaces)
                    {
                        builder.AppendColorspaceDisplayString(current);
                    }
                }
                return builder.ToString().GetDisplayString();
            }
        }

        /// <summary>
        /// Gets the maximum resolution.
        /// </summary>
        public string MaximumResolution
        {
            get
            {
                return this._edidContentDTO.SummaryInformation.MaxResolution.GetDisplayString();
            }
        }

        /// <summary>
        /// Gets the maximum pixel clock.
        /// </summary>
        public string MaxPixelClock
        {
            get
            {
                return this._edidContentDTO.SummaryInformation.MaxPixelClock.GetDisplayString("MHz");
            }
        }

        /// <summary>
        /// Gets the native resolution.
        /// </summary>
        public string NativeResolution
        {
            get
            {
                // With no native resolution, the localized not-applicable text is returned.
                // Otherwise the interlace flag picks between the "i" and "p" formats, and the
                // frequency is formatted with "Hz" and "F2".
                return this._edidContentDTO.SummaryInformation.NativeResolution == null
                    ? this.ResourceLocator.GetResourceString("Fixed_NotApplicable")
                    : string.Format(this._edidContentDTO.SummaryInformation.NativeResolution.IsInterlace ? InterlaceResolutionDisplayFormat : ResolutionDisplayFormat, 
                    this._edidContentDTO.SummaryInformation.NativeResolution.Horizontal, 
                    this._edidContentDTO.SummaryInformation.NativeResolution.Vertical, 
                    this._edidContentDTO.SummaryInformation.NativeResolution.Frequency.GetDisplayString("Hz", "F2", false, true))
                    .GetDisplayString();
            }
        }

        /// <summary>
        /// Gets the manufacturer and product ID.
        /// </summary>
        public string ManufacturerAndProductID
        {
            get
            {
                // The manufacturer ID is turned into a name, then joined to the product code with
                // one space, for example a name then its code.
                var manufacturerName = this._edidContentDTO.VESABlock.VendorProductInformation.ManufacturerID.GetManufacturerName();
                return string.Format("{0} {1}", manufacturerName, this._edidContentDTO.VESABlock.VendorProductInformation.ProductCode).GetDisplayString();
            }
        }

        
        /// <summary>
        /// Gets the product name.
        /// </summary>
        public string ProductName
        {
            get
            {
                // MonitorDescriptor runs its lookup on each access, so this getter searches the
                // descriptors twice when one is found.
                return MonitorDescriptor == null
                    ? this.ResourceLocator.GetResourceString("Fixed_NotApplicable")
                    : MonitorDescriptor.MonitorName;
            }
        }

        /// <summary>
        /// Gets the Detailed video format.
        /// </summary>
        public DetailedVideoFormat DetailedVideoFormat
        {
            get
            {
                return this._edidContentDTO.SummaryInformation.DetailedVideoFormat;
            }
        }

        /// <summary>
        /// Gets the video format.
        /// </summary>
        public string VideoFormat
        {
            get
            {
                return this._edidContentDTO.SummaryInformation.VideoFormat;
            }
        }
  
        #region IReportRowContent

        /// <summary>
        /// Generate report row content for this VM.
        /// </summary>
        /// <returns>collection of rowdata</returns>
        public virtual IList<IReportRowVM> GenerateReportRowContent()
        {
            // The seven rows always come first in this fixed order. The video format row uses
            // VideoFormatString, the resource-based text of DetailedVideoFormat, not the raw
            // VideoFormat string.
            var reportRowContent = new List<IReportRowVM>()
            {
                new RowWith2ColumnsVM(this.VideoFormatLabel,this.VideoFormatString),
                new RowWith2ColumnsVM(this.ManufacturerAndProductIDLabel,this.ManufacturerAndProductID),
                new RowWith2ColumnsVM(this.ProductNameLabel,this.ProductName),
                new RowWith2ColumnsVM(this.NativeResolutionLabel,this.NativeResolution),
                new RowWith2ColumnsVM(this.MaxResolutionLabel,this.MaximumResolution),
                new RowWith2ColumnsVM(this.MaxPixelClockLabel,this.MaxPixelClock),
                new RowWith2ColumnsVM(this.ColorspaceLabel,this.Colorspace),
            };
            
            // The bit-depth row is left out for VGA, so a VGA summary produces seven rows and any
            // other format produces eight.
            if (_edidContentDTO.SummaryInformation.DetailedVideoFormat != DetailedVideoFormat.VGA)
            {
                reportRowContent.Add(new RowWith2ColumnsVM(this.ColorBitDepthLabel, this.ColorBitDepth));
            }

            // The method is virtual, so a derived view model can replace the row list completely.
            return reportRowContent;
        }
        #endregion
        #region private properties


        private IMonitorDescriptor MonitorDescriptor
        {
            get
            {
                // The as cast gives null when no descriptor of this type is returned. ProductName
                // then shows the not-applicable text.
                return DescriptorHelper.GetDescriptor(this._edidContentDTO.VESABlock.Descriptors, typeof(IMonitorDescriptor)) as IMonitorDescriptor;
            }
        }

        #endregion


        /// <summary>
        /// Gets the DetailedVideoFormat string representation.
        /// </summary>
        public string VideoFormatString
        {
            // The display text comes from the DetailedVideoFormat value through
            // StringDisplayHelper, read fresh on each access.
            get { return StringDisplayHelper.GetVideoFormatDisplayText(this.DetailedVideoFormat); }
        }
    }
}
