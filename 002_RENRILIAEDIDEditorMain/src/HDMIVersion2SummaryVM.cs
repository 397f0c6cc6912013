/*
 * HDMI summary variant that reports the maximum TMDS rate from the HDMI Forum vendor-specific data
 * block instead of the HDMI one, and labels that row with its own resource string. Everything else
 * comes from HDMISummaryVM, and its row list has the same twelve rows, in the same order, as the
 * base class builds.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main
{
    public class HDMIVersion2SummaryVM : HDMISummaryVM, IHDMIVersion2SummaryVM
    {
        #region Local Variables

        /// <summary>
        /// Needed because the base class's DTO field is private.
        /// </summary>
        private readonly IEDIDContentDTO _edidContentDTO;

        #endregion Local Variables

        #region Label properties

        public override string MaxTMDSClockLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_SummaryMaxTMDSClockLabel_HDMI20"); }
        }
        #endregion Label properties
        public HDMIVersion2SummaryVM(IEDIDContentDTO edidContentDTO) : base(edidContentDTO)
        {
            _edidContentDTO = edidContentDTO;
        }

        public override string MaxTMDS
        {
            get
            {
                string hdmiForumMaxTMDSSupport = string.Empty;

                // With several HDMI Forum blocks the last one found wins. With none, the empty
                // string is returned and the TMDS row shows blank.
                foreach (ICEADataBlock dataBlock in _edidContentDTO.CEABlock.DataBlocks)
                {
                    if (dataBlock is ICEAHDMIForumVendorSpecificDataBlock)
                    {
                        // Reads MaxTMDSCharacterRate and formats it in MHz.
                        hdmiForumMaxTMDSSupport =
                            (dataBlock as CEAHDMIForumVendorSpecificDataBlock).MaxTMDSCharacterRate.GetDisplayString("MHz");
                    }
                }
                return hdmiForumMaxTMDSSupport;
            }
        }

        /// <summary>
        /// Builds the same list as the base override. Only the TMDS label and value differ, and
        /// those arrive through the overridden virtual members.
        /// </summary>
        public override IList<IReportRowVM> GenerateReportRowContent()
        {
            var reportRowList = new List<IReportRowVM>();

            reportRowList.Add(new RowWith2ColumnsVM(VideoFormatLabel, VideoFormatString));

            reportRowList.Add(new RowWith2ColumnsVM(ManufacturerAndProductIDLabel, ManufacturerAndProductID));

            reportRowList.Add(new RowWith2ColumnsVM(ProductNameLabel, ProductName));

            reportRowList.Add(new RowWith2ColumnsVM(NativeResolutionLabel, NativeResolution));

            reportRowList.Add(new RowWith2ColumnsVM(MaxResolutionLabel, MaximumResolution));

            reportRowList.Add(new RowWith2ColumnsVM(MaxPixelClockLabel, MaxPixelClock));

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
