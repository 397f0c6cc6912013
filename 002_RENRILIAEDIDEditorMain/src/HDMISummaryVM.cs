/*
 * Summary view model for an HDMI EDID that extends the shared summary with TMDS clock, colorspace,
 * audio, HDR and 3D values. MaxTMDSClockLabel and MaxTMDS are virtual, so HDMIVersion2SummaryVM
 * can take the label and clock from a different source while reusing everything else. All values
 * are computed from the DTO on each read, and GenerateReportRowContent assembles twelve
 * label/value rows in report order.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main
{
    public class HDMISummaryVM : SummaryVM, IHDMISummaryVM
    {
        #region Local Variables

        /// <summary>
        /// This field is private, so the derived HDMI 2.0 summary keeps its own copy of the same
        /// DTO.
        /// </summary>
        private readonly IEDIDContentDTO _edidContentDTO;

        #endregion

        #region Label properties

        public virtual string MaxTMDSClockLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummaryMaxTMDSClockLabel_HDMI"); }
        }
        public string ColorspaceAndSamplingLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummaryColorspaceAndSamplingLabel"); }
        }
        public string AudioTypeLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummaryAudioTypeLabel"); }
        }
        public string HDRLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummaryHDRLabel"); }
        }
        public string Support3DLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummarySupport3DLabel"); }
        }

        #endregion Label properties

        public HDMISummaryVM(IEDIDContentDTO edidContentDTO) : base(edidContentDTO)
        {
            _edidContentDTO = edidContentDTO;
        }

        public string AudioType
        {
            get { return GetAudioTypeDisplayText(_edidContentDTO.SummaryInformation.AudioType).GetDisplayString(); }
        }

        /// <summary>
        /// The HDR support text is passed through from the summary as stored, with no formatting.
        /// </summary>
        public string HDR
        {
            get { return _edidContentDTO.SummaryInformation.HDRSupport; }
        }

        public virtual string MaxTMDS
        {
            get
            {
                string hdmi14MaxTMDSSupport = string.Empty;

                // Scans every CEA data block. If several are HDMI vendor-specific blocks, the last
                // one found supplies the value, and with none the property returns an empty
                // string.
                foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
                {
                    if (dataBlock is ICEAHDMIVendorSpecificDataBlock)
                    {
                        // The clock is formatted with MHz as its unit.
                        hdmi14MaxTMDSSupport = (dataBlock as CEAHDMIVendorSpecificDataBlock).MaximumTMDSClock.GetDisplayString("MHz");
                    }
                }
                return hdmi14MaxTMDSSupport;
            }
        }

        public string SupportFor3D
        {
            // 3D support is turned into text by GetSupportedDisplayString rather than shown raw.
            get { return _edidContentDTO.SummaryInformation.SupportFor3D.GetSupportedDisplayString(); }
        }

        public override IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRowList = new List<IReportRowVM>();

            reportRowList.Add(new RowWith2ColumnsVM(VideoFormatLabel, VideoFormatString));

            reportRowList.Add(new RowWith2ColumnsVM(ManufacturerAndProductIDLabel, ManufacturerAndProductID));

            reportRowList.Add(new RowWith2ColumnsVM(ProductNameLabel, ProductName));

            reportRowList.Add(new RowWith2ColumnsVM(NativeResolutionLabel, NativeResolution));

            reportRowList.Add(new RowWith2ColumnsVM(MaxResolutionLabel, MaximumResolution));

            reportRowList.Add(new RowWith2ColumnsVM(MaxPixelClockLabel, MaxPixelClock));

            // This row reads the virtual label and value, so a subclass that overrides them
            // changes the row without rewriting the list.
            reportRowList.Add(new RowWith2ColumnsVM(MaxTMDSClockLabel, MaxTMDS));

            reportRowList.Add(new RowWith2ColumnsVM(ColorspaceAndSamplingLabel, Colorspace));

            reportRowList.Add(new RowWith2ColumnsVM(ColorBitDepthLabel, ColorBitDepth));

            reportRowList.Add(new RowWith2ColumnsVM(AudioTypeLabel, AudioType));

            reportRowList.Add(new RowWith2ColumnsVM(HDRLabel, HDR));

            reportRowList.Add(new RowWith2ColumnsVM(Support3DLabel, SupportFor3D));
            
            return reportRowList;
        }
    }
}
