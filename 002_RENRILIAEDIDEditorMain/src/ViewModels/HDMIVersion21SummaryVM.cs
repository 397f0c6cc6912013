/*
 * Extends the HDMI 2.0 summary with the maximum FRL rate taken from the HDMI Forum vendor-specific
 * data block. GenerateReportRowContent returns the summary rows with that value added. All labels
 * and values other than the FRL ones come from the base class.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class HDMIVersion21SummaryVM : HDMIVersion2SummaryVM, IHDMIVersion21SummaryVM
    {
        private readonly IEDIDContentDTO _edidContentDTO;

        public string MaxFRLRateLabel { get => this.ResourceLocator.GetResourceString("Fixed_Maximum_FRL_Rate"); }

        public HDMIVersion21SummaryVM(IEDIDContentDTO edidContentDTO) : base(edidContentDTO)
        {
            this._edidContentDTO = edidContentDTO;
        }

        public string MaxFRLRate
        {
            get
            {
                string MaxFRLValue = string.Empty;

                // Scans every CEA data block without stopping, so if more than one HDMI Forum
                // vendor-specific block is present, the last one supplies the value. With none,
                // the property is an empty string.
                foreach (var dataBlock in this._edidContentDTO.CEABlock.DataBlocks)
                {
                    if (dataBlock is ICEAHDMIForumVendorSpecificDataBlock)
                    {
                        MaxFRLValue = StringDisplayHelper.GetMaxFRLDisplayString((dataBlock as CEAHDMIForumVendorSpecificDataBlock).FixedLinkRate);
                    }
                }
                return MaxFRLValue;
            }
        }

        public override IList<IReportRowVM> GenerateReportRowContent()
        {
            // Row order here is the report order; the FRL rate sits between the maximum pixel
            // clock and the colorspace rows.
            return new List<IReportRowVM>()
            {
                new RowWith2ColumnsVM(this.VideoFormatLabel, this.VideoFormatString),
                new RowWith2ColumnsVM(this.ManufacturerAndProductIDLabel, this.ManufacturerAndProductID),
                new RowWith2ColumnsVM(this.ProductNameLabel, this.ProductName),
                new RowWith2ColumnsVM(this.NativeResolutionLabel, this.NativeResolution),
                new RowWith2ColumnsVM(this.MaxResolutionLabel, this.MaximumResolution),
                new RowWith2ColumnsVM(this.MaxPixelClockLabel, this.MaxPixelClock),
                new RowWith2ColumnsVM(this.MaxFRLRateLabel, this.MaxFRLRate),
                new RowWith2ColumnsVM(this.ColorspaceAndSamplingLabel, this.Colorspace),
                new RowWith2ColumnsVM(this.ColorBitDepthLabel, this.ColorBitDepth),
                new RowWith2ColumnsVM(this.AudioTypeLabel, this.AudioType),
                new RowWith2ColumnsVM(this.HDRLabel, this.HDR),
                new RowWith2ColumnsVM(this.Support3DLabel, this.SupportFor3D)
            };
        }
    }
}
